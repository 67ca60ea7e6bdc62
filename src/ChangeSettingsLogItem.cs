/*
 * Log entry for a settings change that adds a string-to-string map of new settings to the base
 * behavior-item fields.
 */
using System;
using System.Collections.Generic;

namespace Rain
{
    public class ChangeSettingsLogItem :Rain.Logs.BehaviorItem
    {
        public Dictionary<string, string> NewSettings = new Dictionary<string, string>();
        public ChangeSettingsLogItem(int action, DateTime? start, DateTime? end, bool? success)
            : base(action, start, end, success)
        {
        }
    }
}

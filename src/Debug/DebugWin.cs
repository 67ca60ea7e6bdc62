/*
 * Declares a DebugWin type deriving from NTWin, with only an empty constructor.
 */
using RainForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rain.Lesson;

namespace Rain.Debug
{
    class DebugWin:NTWin
    {

        public DebugWin()
        {
        }
    }
}

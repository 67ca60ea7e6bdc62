/*
 * Turns valid into a bool with Convert.ToBoolean: null gives false, and text other than true or
 * false throws.
 */
using System;

namespace Rain
{
    public class RainCustomValid
    {
        public string valid;

        public bool CheckValidation()
        {
            return Convert.ToBoolean(valid);
        }
    }
}

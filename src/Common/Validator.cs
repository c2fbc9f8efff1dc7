/*
 * Tests whether a string parses as a 32-bit integer under given styles and the current culture.
 */
using System;
using System.Globalization;

namespace nTrackAnnotator.Common
{
    public class Validator
    {
        public bool IsNumeric(string val, NumberStyles numberStyle)
        {
            Int32 result;
            return Int32.TryParse(val, numberStyle, CultureInfo.CurrentCulture, out result);
        }
    }
}

/*
 * Routes messages to one log4net logger obtained once in the static constructor under this class's
 * type; the Error overload taking only an exception uses its Message as the text.
 */
using log4net;
using System;

namespace nTrackAnnotator.Log
{
    public static class Logger
    {
        private static ILog Log { get; set; }

        static Logger()
        {
            Log = LogManager.GetLogger(typeof(Logger));
        }

        public static void Info(object message)
        {
            Log.Info(message);
        }

        public static void Error(object message)
        {
            Log.Error(message);
        }

        public static void Error(object message, Exception ex)
        {
            Log.Error(message, ex);
        }

        public static void Error(Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }
}

using System;
using System.Collections.Generic;

namespace BralaVio.FightCorpse.Utils
{
    public class TimerUtils
    {
        // the time between now and time (either way) as "hh:mm:ss" with the chosen parts; without hours the minutes hold them
        public static string GetIntervalTime(DateTime time, bool hour, bool minute, bool second)
        {
            long total = (long)Math.Abs((time - DateTime.Now).TotalSeconds);
            List<string> parts = new List<string>();
            if (hour) parts.Add((total / 3600).ToString("D2"));
            if (minute) parts.Add(((hour ? total % 3600 : total) / 60).ToString("D2"));
            if (second) parts.Add((minute || hour ? total % 60 : total).ToString("D2"));
            return string.Join(":", parts.ToArray());
        }
    }
}

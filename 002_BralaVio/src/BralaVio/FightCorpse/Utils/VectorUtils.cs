/*
 * Parses comma-separated text into a Vector3 using the invariant culture, so "1.5,2" reads as
 * (1.5, 2, 0) whatever the device locale.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Utils
{
    public class VectorUtils
    {
        // "x,y,z" (missing parts are 0, so "x,y" works too; an empty string gives zero)
        public static Vector3 String2Vet3(string str)
        {
            Vector3 v = Vector3.zero;
            if (string.IsNullOrEmpty(str)) return v;
            string[] arr = str.Split(',');
            // A non-numeric part makes float.Parse throw, and any parts after the third are
            // ignored.
            v.x = float.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture);
            if (arr.Length > 1) v.y = float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture);
            if (arr.Length > 2) v.z = float.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture);
            return v;
        }
    }
}

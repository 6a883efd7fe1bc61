using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Module_Lib.Define;
using Newtonsoft.Json;

namespace Module_Lib {
    // JSON, compression, time and number helpers shared by client and server.
    public static class Tools {
        public enum SecondFormat {
            HourMinuteSecond,
            HourMinute,
        }

        public static string ToJson(object obj) {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ToObject<T>(this string json) {
            return JsonConvert.DeserializeObject<T>(json);
        }

        internal static object ToObject(string json, Type type) {
            return JsonConvert.DeserializeObject(json, type);
        }

        // GZip of the UTF-8 text, as Base64 so it can be kept as a string.
        public static string Compress(string text) {
            using (MemoryStream output = new MemoryStream()) {
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string Decompress(string text) {
            using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(text)), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8)) {
                return reader.ReadToEnd();
            }
        }

        public static bool FloatEqual(float a, float b) {
            return Math.Abs(a - b) < 1e-5f;
        }

        // 0.255 -> 25.5: the value as a percentage, rounded to two decimals, without the sign.
        public static float FloatPercentage(float value) {
            return (float)Math.Round(value * 100.0, 2);
        }

        // Whole calendar days between the two dates, whichever comes first.
        public static int DifferDay(DateTime a, DateTime b) {
            return Math.Abs((a.Date - b.Date).Days);
        }

        // Seconds between the two times, whichever comes first.
        public static double DifferSecond(DateTime a, DateTime b) {
            return Math.Abs((a - b).TotalSeconds);
        }

        // The date alone: midnight at the start of that day.
        public static DateTime GetTime_YMD(DateTime time) {
            return time.Date;
        }

        // 3725 s -> "1小时2分" (HourMinute) or "1小时2分5秒".
        public static string SecondToString(long seconds, int format) {
            string text = seconds / 3600 + "小时" + seconds % 3600 / 60 + "分";
            return format == (int)SecondFormat.HourMinute ? text : text + seconds % 60 + "秒";
        }

        // A property string (the KeyFloat list format) as buff -> value, each value times rate.
        public static Dictionary<Buff, float> ConvertPropertyString(string text, float rate) {
            Dictionary<Buff, float> dict = new Dictionary<Buff, float>();
            foreach (KeyFloat kf in KeyFloat.ToList(text)) {
                Buff buff = (Buff)kf.key;
                dict.TryGetValue(buff, out float old);
                dict[buff] = old + kf.value * rate;
            }
            return dict;
        }
    }
}

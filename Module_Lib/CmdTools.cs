using System;
using System.Collections.Generic;
using System.Globalization;

namespace Module_Lib {
    // Reads and writes a request's, reply's or event's parameter dictionary.
    public static class CmdTools {
        public static void AddCommand(Dictionary<byte, object> data, Command c) {
            AddParameters(data, ParameterCode.Command, c);
        }

        public static Command GetCommand(Dictionary<byte, object> data) {
            return GetParameters<Command>(data, ParameterCode.Command);
        }

        public static void AddEventCode(Dictionary<byte, object> data, EventCode e) {
            AddParameters(data, ParameterCode.EventCode, e);
        }

        public static EventCode GetEventCode(Dictionary<byte, object> data) {
            return GetParameters<EventCode>(data, ParameterCode.EventCode);
        }

        // json: the value travels as a JSON string; otherwise as is, enums as their underlying integer,
        // and lists, which the wire does not carry, as JSON.
        public static void AddParameters(Dictionary<byte, object> data, ParameterCode key, object value, bool json = false) {
            if (json) {
                data[(byte)key] = Tools.ToJson(value);
            } else if (value is Enum) {
                data[(byte)key] = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            } else if (value is System.Collections.IList && !(value is Array)) {
                data[(byte)key] = Tools.ToJson(value);
            } else {
                data[(byte)key] = value;
            }
        }

        public static T GetParameters<T>(this Dictionary<byte, object> data, ParameterCode key, bool json = false) {
            object value = data[(byte)key];
            if (json) {
                return Tools.ToObject<T>((string)value);
            }
            return (T)ConvertTo(value, typeof(T));
        }

        // Enums from integers or names, numbers widened or narrowed, and anything else (a JSON string
        // or an object the wire rebuilt as another type) through JSON.
        private static object ConvertTo(object value, Type type) {
            if (value == null || type.IsInstanceOfType(value)) {
                return value;
            }
            if (type.IsEnum) {
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            return Tools.ToObject(value as string ?? Tools.ToJson(value), type);
        }
    }
}

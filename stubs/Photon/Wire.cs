// Stand-in code: the wire format that the Photon replacement and the game server stand-in share over TCP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon {
    // One message a frame: int32 length, then kind (0 request, 1 response, 2 event), code, [returnCode, debugMessage], parameters.
    public static class Wire {
        public static void WriteRequest(Stream stream, byte opCode, Dictionary<byte, object> parameters) {
            Send(stream, RequestFrame(opCode, parameters));
        }

        public static void WriteResponse(Stream stream, byte opCode, short returnCode, string debugMessage, Dictionary<byte, object> parameters) {
            Send(stream, Frame(1, opCode, w => { w.Write(returnCode); WriteValue(w, debugMessage); WriteValue(w, parameters); }));
        }

        public static void WriteEvent(Stream stream, byte code, Dictionary<byte, object> parameters) {
            Send(stream, Frame(2, code, w => WriteValue(w, parameters)));
        }

        // Reads one message: an OperationRequest, OperationResponse or EventData; null when the stream ends between messages.
        public static object Read(Stream stream) {
            byte[] head = ReadExactly(stream, 4);
            if (head == null) return null;
            byte[] body = ReadExactly(stream, BitConverter.ToInt32(head, 0));
            if (body == null) throw new EndOfStreamException();
            BinaryReader r = new BinaryReader(new MemoryStream(body), Encoding.UTF8);
            byte kind = r.ReadByte(), code = r.ReadByte();
            switch (kind) {
                case 0: return new OperationRequest { OperationCode = code, Parameters = (Dictionary<byte, object>)ReadValue(r) };
                case 1:
                    short returnCode = r.ReadInt16();
                    string message = (string)ReadValue(r);
                    return new OperationResponse { OperationCode = code, ReturnCode = returnCode, DebugMessage = message, Parameters = (Dictionary<byte, object>)ReadValue(r) };
                case 2: return new EventData { Code = code, Parameters = (Dictionary<byte, object>)ReadValue(r) };
                default: throw new InvalidDataException("unknown message kind " + kind);
            }
        }

        internal static byte[] RequestFrame(byte opCode, Dictionary<byte, object> parameters) {
            return Frame(0, opCode, w => WriteValue(w, parameters));
        }

        static byte[] Frame(byte kind, byte code, Action<BinaryWriter> body) {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m, Encoding.UTF8);
            w.Write(0);
            w.Write(kind);
            w.Write(code);
            body(w);
            w.Flush();
            byte[] frame = m.ToArray();
            BitConverter.GetBytes(frame.Length - 4).CopyTo(frame, 0);
            return frame;
        }

        static void Send(Stream stream, byte[] frame) {
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        static byte[] ReadExactly(Stream stream, int count) {
            byte[] buffer = new byte[count];
            int done = 0;
            while (done < count) {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0) {
                    if (done == 0) return null;
                    throw new EndOfStreamException();
                }
                done += n;
            }
            return buffer;
        }

        // Type tags: 0 null, 1 bool, 2 byte, 3 short, 4 int, 5 long, 6 float, 7 double, 8 string,
        // 9 byte[], 10 int[], 11 long[], 12 string[], 13 object[], 14 Dictionary<byte,object>; an enum goes as its integer.
        static void WriteValue(BinaryWriter w, object value) {
            if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            switch (value) {
                case null: w.Write((byte)0); break;
                case bool v: w.Write((byte)1); w.Write(v); break;
                case byte v: w.Write((byte)2); w.Write(v); break;
                case short v: w.Write((byte)3); w.Write(v); break;
                case int v: w.Write((byte)4); w.Write(v); break;
                case long v: w.Write((byte)5); w.Write(v); break;
                case float v: w.Write((byte)6); w.Write(v); break;
                case double v: w.Write((byte)7); w.Write(v); break;
                case string v: w.Write((byte)8); w.Write(v); break;
                case byte[] v: w.Write((byte)9); w.Write(v.Length); w.Write(v); break;
                case int[] v: w.Write((byte)10); w.Write(v.Length); foreach (int x in v) w.Write(x); break;
                case long[] v: w.Write((byte)11); w.Write(v.Length); foreach (long x in v) w.Write(x); break;
                case string[] v: w.Write((byte)12); w.Write(v.Length); foreach (string x in v) WriteValue(w, x); break;
                case object[] v: w.Write((byte)13); w.Write(v.Length); foreach (object x in v) WriteValue(w, x); break;
                case Dictionary<byte, object> v:
                    w.Write((byte)14);
                    w.Write(v.Count);
                    foreach (KeyValuePair<byte, object> p in v) {
                        w.Write(p.Key);
                        WriteValue(w, p.Value);
                    }
                    break;
                // Any type without a tag above throws here. Photon's own serializer also writes
                // its Hashtable and the custom types registered with PhotonPeer.RegisterType, but
                // neither can be sent through this stub.
                default: throw new NotSupportedException("cannot serialize " + value.GetType());
            }
        }

        static object ReadValue(BinaryReader r) {
            byte tag = r.ReadByte();
            switch (tag) {
                case 0: return null;
                case 1: return r.ReadBoolean();
                case 2: return r.ReadByte();
                case 3: return r.ReadInt16();
                case 4: return r.ReadInt32();
                case 5: return r.ReadInt64();
                case 6: return r.ReadSingle();
                case 7: return r.ReadDouble();
                case 8: return r.ReadString();
                case 9: return r.ReadBytes(r.ReadInt32());
            }
            int n = r.ReadInt32();
            switch (tag) {
                case 10: { int[] a = new int[n]; for (int i = 0; i < n; i++) a[i] = r.ReadInt32(); return a; }
                case 11: { long[] a = new long[n]; for (int i = 0; i < n; i++) a[i] = r.ReadInt64(); return a; }
                case 12: { string[] a = new string[n]; for (int i = 0; i < n; i++) a[i] = (string)ReadValue(r); return a; }
                case 13: { object[] a = new object[n]; for (int i = 0; i < n; i++) a[i] = ReadValue(r); return a; }
                case 14: {
                    Dictionary<byte, object> d = new Dictionary<byte, object>();
                    for (int i = 0; i < n; i++) {
                        byte key = r.ReadByte();
                        d[key] = ReadValue(r);
                    }
                    return d;
                }
                default: throw new InvalidDataException("unknown type tag " + tag);
            }
        }
    }
}

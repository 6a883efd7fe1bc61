// Replacement for the Photon client: a peer that talks to the game server over loopback TCP and reports on Service().
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon {
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }
    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }
    public enum StatusCode { Connect = 1024, Disconnect = 1025 }

    public interface IPhotonPeerListener {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationRequest {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
    }

    public class EventData {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    // Any protocol is carried over TCP. Connecting and reading run on a background thread; requests are
    // sent, and replies, events and status changes are handed to the listener, only inside Service().
    public class PhotonPeer {
        readonly IPhotonPeerListener listener;
        readonly Queue<Action> incoming = new Queue<Action>();
        readonly Queue<byte[]> outgoing = new Queue<byte[]>();
        TcpClient client;
        NetworkStream stream;
        bool connected, dropped;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) {
            this.listener = listener;
        }

        // serverAddress is "host:port"; the result (StatusCode.Connect or Disconnect) comes through Service().
        public bool Connect(string serverAddress, string applicationName) {
            if (client != null) return false;
            // applicationName is ignored here. The Photon client sends it to the server to pick
            // the application, but this stub only opens a TCP connection to host:port.
            int colon = serverAddress.LastIndexOf(':');
            string host = serverAddress.Substring(0, colon);
            int port = int.Parse(serverAddress.Substring(colon + 1));
            TcpClient c = client = new TcpClient();
            new Thread(() => Run(c, host, port)) { IsBackground = true }.Start();
            return true;
        }

        void Run(TcpClient c, string host, int port) {
            try {
                c.Connect(host, port);
                lock (incoming) {
                    if (dropped) return;
                    stream = c.GetStream();
                    connected = true;
                    incoming.Enqueue(() => listener.OnStatusChanged(StatusCode.Connect));
                }
                while (true) {
                    object message = Wire.Read(stream);
                    if (message == null) break;
                    lock (incoming) {
                        if (message is OperationResponse response) incoming.Enqueue(() => listener.OnOperationResponse(response));
                        else if (message is EventData eventData) incoming.Enqueue(() => listener.OnEvent(eventData));
                    }
                }
            } catch (Exception) {
            }
            Drop();
        }

        // Reports StatusCode.Disconnect once when the connection failed or dropped; a Disconnect() asked here reports nothing.
        void Drop(bool report = true) {
            lock (incoming) {
                if (dropped) return;
                dropped = true;
                connected = false;
                if (report) incoming.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
            }
            client.Close();
        }

        public void Disconnect() {
            // Unlike the Photon client, whose Disconnect() ends with an
            // OnStatusChanged(StatusCode.Disconnect) callback, this stub closes the socket without
            // any callback.
            if (client != null) Drop(false);
        }

        // Queues a request; it goes out on the next Service(). Fails when not connected or a value cannot be sent.
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable) {
            // sendReliable is ignored, so every request goes out over the one TCP stream.
            if (!connected) {
                listener.DebugReturn(DebugLevel.ERROR, "Cannot send op: " + customOpCode + ". Not connected.");
                return false;
            }
            try {
                byte[] frame = Wire.RequestFrame(customOpCode, customOpParameters);
                lock (incoming) outgoing.Enqueue(frame);
                return true;
            } catch (NotSupportedException e) {
                listener.DebugReturn(DebugLevel.ERROR, "Cannot serialize op " + customOpCode + ": " + e.Message);
                return false;
            }
        }

        public void Service() {
            while (true) {
                byte[] frame;
                lock (incoming) {
                    if (!connected || outgoing.Count == 0) break;
                    frame = outgoing.Dequeue();
                }
                try {
                    stream.Write(frame, 0, frame.Length);
                } catch (Exception) {
                    Drop();
                }
            }
            while (true) {
                Action report;
                lock (incoming) {
                    if (incoming.Count == 0) break;
                    report = incoming.Dequeue();
                }
                report();
            }
        }
    }
}

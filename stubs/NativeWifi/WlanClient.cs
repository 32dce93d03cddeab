// Stand-in for the Windows WLAN API wrapper (namespace NativeWifi) that src/Bussiness/CAlarmWifi.cs uses.
// There is no WLAN service off Windows: a WlanClient has one interface that reports no network until a
// caller (a test) raises a connection notification through WlanInterface.RaiseConnectionNotification, or
// until the text file named by the environment variable WLAN_NETWORK_FILE names a network: it holds the
// name of the network the machine is on, and is empty or absent while disconnected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanNotificationSource
        {
            None = 0,
            ACM = 0x08,
            MSM = 0x10
        }

        public enum WlanNotificationCodeAcm
        {
            ConnectionComplete = 10,
            Disconnected = 21
        }

        public struct WlanNotificationData
        {
            public WlanNotificationSource notificationSource;
            public int notificationCode;

            public int NotificationCode
            {
                get { return notificationCode; }
            }
        }

        public struct WlanConnectionNotificationData
        {
            public string profileName;
        }
    }

    public class WlanClient
    {
        public class WlanInterface
        {
            private static readonly List<WlanInterface> s_interfaces = new List<WlanInterface>();

            public delegate void WlanConnectionNotificationEventHandler(Wlan.WlanNotificationData notifyData, Wlan.WlanConnectionNotificationData connNotifyData);

            public event WlanConnectionNotificationEventHandler WlanConnectionNotification;

            internal WlanInterface()
            {
                lock (s_interfaces)
                {
                    s_interfaces.Add(this);
                }
            }

            /// <summary>
            /// Raises a connection notification on every interface, as the WLAN service does when the
            /// machine joins or leaves a network.
            /// </summary>
            public static void RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm code, string profileName)
            {
                var notifyData = new Wlan.WlanNotificationData { notificationSource = Wlan.WlanNotificationSource.ACM, notificationCode = (int)code };
                var connData = new Wlan.WlanConnectionNotificationData { profileName = profileName };
                List<WlanInterface> interfaces;
                lock (s_interfaces)
                {
                    interfaces = new List<WlanInterface>(s_interfaces);
                }
                foreach (var wlanInterface in interfaces)
                {
                    wlanInterface.WlanConnectionNotification?.Invoke(notifyData, connData);
                }
            }
        }

        public WlanInterface[] Interfaces { get; } = new WlanInterface[] { new WlanInterface() };

        private static Timer s_fileTimer;
        private static string s_fileNetwork = string.Empty;

        /// <summary>
        /// With WLAN_NETWORK_FILE set, the file is read every second; a change of the name in it
        /// raises a disconnection from the network before, then a connection to the new one.
        /// </summary>
        public WlanClient()
        {
            string path = Environment.GetEnvironmentVariable("WLAN_NETWORK_FILE");
            if (!string.IsNullOrEmpty(path) && s_fileTimer == null)
            {
                s_fileTimer = new Timer(state => readNetworkFile(path), null, 0, 1000);
            }
        }

        private static void readNetworkFile(string path)
        {
            string network = File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
            if (network == s_fileNetwork)
            {
                return;
            }
            if (s_fileNetwork.Length > 0)
            {
                WlanInterface.RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm.Disconnected, s_fileNetwork);
            }
            s_fileNetwork = network;
            if (network.Length > 0)
            {
                WlanInterface.RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm.ConnectionComplete, network);
            }
        }
    }
}

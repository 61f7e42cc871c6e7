using System.Net;
using System.Net.Sockets;
using UnityEngine;

class IPHelper {
    /// <summary>
    /// Resolves a host name or literal address through DNS and returns one address, or null on
    /// failure.
    /// </summary>
    public static IPAddress GetIPAddress(string ip) {
        try {
            var address = default(IPAddress);
            var addresses = Dns.GetHostAddresses(ip);
            // A single result is returned whatever its family, even on iPhone.
            if (addresses.Length == 1) {
                address = addresses[0];
            } else {
                for (int i = 0; i < addresses.Length; i++) {
                    // On iPhone the loop seeks the first IPv6 entry; elsewhere it takes
                    // addresses[0] on the first pass.
                    if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        // ipv6 only 환경 테스트 용
                        // iPhone only 적용
                        if (addresses[i].AddressFamily == AddressFamily.InterNetworkV6) {
                            address = addresses[i];
                            break;
                        }
                    } else {
                        address = addresses[i];
                        break;
                    }
                }

                // With no IPv6 entry, iPhone falls back to addresses[0]; an empty result throws
                // here and ends in null.
                if (Application.platform == RuntimePlatform.IPhonePlayer && address == null) {
                    address = addresses[0];
                }
            }

            return address;
        } catch (System.Exception e) {
            // Failures are logged, not rethrown, so callers must check for null.
            Debug.LogException(e);
        }

        return null;
    }
}

// Stand-in for the GCloud voice SDK (gcloud_voice): rooms held in-process; join/quit completions and member-voice changes are raised from Poll, as the SDK does.
using System;
using System.Collections.Generic;

namespace gcloud_voice
{
    public enum GCloudVoiceMode
    {
        RealTime = 0,
        Messages = 1,
        Translation = 2,
    }

    public enum GCloudVoiceRole
    {
        ANCHOR = 1,
    }

    public static class GCloudVoice
    {
        private static readonly IGCloudVoice s_engine = new IGCloudVoice();

        public static IGCloudVoice GetEngine()
        {
            return s_engine;
        }
    }

    /// <summary>The engine; every call answers 0 (success).</summary>
    public class IGCloudVoice
    {
        public enum GCloudVoiceCompleteCode
        {
            GV_ON_JOINROOM_SUCC = 1,
            GV_ON_QUITROOM_SUCC = 6,
        }

        public delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);

        public delegate void QuitRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);

        /// <summary>members holds (member id, 1 speaking / 0 silent) pairs; count is the number of pairs.</summary>
        public delegate void MemberVoiceHandler(int[] members, int count);

        public event JoinRoomCompleteHandler OnJoinRoomComplete;
        public event QuitRoomCompleteHandler OnQuitRoomComplete;
        public event MemberVoiceHandler OnMemberVoice;

        public MemberVoiceHandler POnMemberVoiceHandler;
        public JoinRoomCompleteHandler POnJoinRoomComplete;

        private readonly List<Action> m_events = new List<Action>();
        private readonly Dictionary<string, int> m_rooms = new Dictionary<string, int>();
        private readonly HashSet<int> m_forbidden = new HashSet<int>();
        private int m_lastMember;
        private bool m_micOpen;

        internal IGCloudVoice()
        {
        }

        public int Init()
        {
            return 0;
        }

        /// <summary>
        /// The app id, key and open id are ignored here, while the real SDK uses them to
        /// authenticate with the voice service.
        /// </summary>
        public int SetAppInfo(string appID, string appKey, string openID)
        {
            return 0;
        }

        public int SetMode(GCloudVoiceMode mode)
        {
            return 0;
        }

        public int EnableLog(bool enable)
        {
            return 0;
        }

        public int ForbidMemberVoice(int member, bool forbid)
        {
            if (forbid)
                m_forbidden.Add(member);
            else
                m_forbidden.Remove(member);
            return 0;
        }

        public int OpenMic()
        {
            return SetMic(true);
        }

        public int CloseMic()
        {
            return SetMic(false);
        }

        /// <summary>The local member speaks in every joined room while the mic is open (forbidden members are not heard).</summary>
        private int SetMic(bool open)
        {
            if (m_micOpen != open)
            {
                m_micOpen = open;
                foreach (int member in m_rooms.Values)
                {
                    if (!m_forbidden.Contains(member))
                        m_events.Add(() => OnMemberVoice?.Invoke(new[] { member, open ? 1 : 0 }, 1));
                }
            }
            return 0;
        }

        public int OpenSpeaker()
        {
            return 0;
        }

        public int CloseSpeaker()
        {
            return 0;
        }

        public int JoinNationalRoom(string roomName, GCloudVoiceRole role, int msTimeout)
        {
            return JoinTeamRoom(roomName, msTimeout);
        }

        /// <summary>
        /// The timeout is ignored and every join is reported as a success at the next Poll, while
        /// the real SDK can report a timeout or another failure code instead.
        /// </summary>
        public int JoinTeamRoom(string roomName, int msTimeout)
        {
            int member;
            if (!m_rooms.TryGetValue(roomName, out member))
                m_rooms[roomName] = member = ++m_lastMember;
            m_events.Add(() => OnJoinRoomComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC, roomName, member));
            return 0;
        }

        public int QuitRoom(string roomName, int msTimeout)
        {
            int member;
            if (m_rooms.TryGetValue(roomName, out member))
            {
                m_rooms.Remove(roomName);
                m_events.Add(() => OnQuitRoomComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_QUITROOM_SUCC, roomName, member));
            }
            return 0;
        }

        /// <summary>Raises the completions and voice changes queued since the last Poll.</summary>
        public int Poll()
        {
            var due = m_events.ToArray();
            m_events.Clear();
            foreach (var e in due)
                e();
            return 0;
        }
    }
}

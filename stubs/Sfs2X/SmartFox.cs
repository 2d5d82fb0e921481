// Stand-in for the SmartFoxServer 2X client API (Sfs2X.SmartFox): the connection goes to the in-process game-server stand-in.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly object gate = new object();
        readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        GameServer.Session session;

        public bool ThreadSafeMode { get; set; } = true;
        public bool IsConnected { get { return session != null; } }
        public User MySelf { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (gate)
            {
                EventListenerDelegate d;
                listeners[eventType] = listeners.TryGetValue(eventType, out d) ? d + listener : listener;
            }
        }

        public void RemoveAllEventListeners() { lock (gate) listeners.Clear(); }

        /// <summary>Dials nothing: the game-server stand-in opens a session.</summary>
        public void Connect(string host, int port)
        {
            session = GameServer.Server.Instance.Open(this);
            Deliver(new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", true } }));
        }

        public void Disconnect()
        {
            var s = session;
            if (s == null) return;
            session = null;
            s.Close();
            Deliver(new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", "manual" } }));
        }

        public void Send(IRequest request)
        {
            // As the client API validates requests: a login while already logged in is dropped with a warning.
            if (request is LoginRequest && MySelf != null) { UnityEngine.Debug.LogWarning("LoginRequest Error: You are already logged in. Logout first"); return; }
            var s = session;
            if (s != null) s.Handle(request);
        }

        public void InitUDP(string udpHost, int udpPort) { }

        /// <summary>Lets the server stand-in run its clock, then dispatches the queued events.</summary>
        public void ProcessEvents()
        {
            var s = session;
            if (s != null) s.Poll();
            BaseEvent[] events;
            lock (gate) { events = queue.ToArray(); queue.Clear(); }
            foreach (var e in events) Dispatch(e);
        }

        /// <summary>Called by the server stand-in (any thread); queued until ProcessEvents in thread-safe mode.</summary>
        public void Deliver(BaseEvent evt)
        {
            lock (gate)
            {
                if (evt.Type == SFSEvent.CONNECTION_LOST) { session = null; MySelf = null; }
                if (evt.Type == SFSEvent.LOGIN) MySelf = evt.Params["user"] as User;
                if (evt.Type == SFSEvent.LOGOUT) MySelf = null;
                if (ThreadSafeMode) { queue.Enqueue(evt); return; }
            }
            Dispatch(evt);
        }

        void Dispatch(BaseEvent evt)
        {
            EventListenerDelegate d;
            lock (gate) listeners.TryGetValue(evt.Type, out d);
            if (d != null) d(evt);
        }
    }
}

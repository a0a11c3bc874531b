/*
 * Delivers error and connection-complete notifications either at once or, when unity is true, by
 * queuing them so that RunEvent raises them later on the caller's thread. Error and
 * ConnectionComplete do nothing while no handler is attached, so nothing is queued then. GetEvent
 * raises the two known kinds and hands any other queued item back to its caller.
 */
using System.Collections.Generic;

namespace R.Net
{
    /// <summary>
    /// Queued record; depending on the AddEvent overload used, either obj or packet is set, not
    /// both.
    /// </summary>
    internal class CLSevent
    {
        public Eventler eventName;
        public object obj;
        public Packet packet;
        public System.Net.EndPoint endpoint;
    }

    public class EventManager
    {
        public event delString eventError;
        public event delBool eventConnectionComplete; //true baglandi


        internal Queue<CLSevent> LSTevents = new Queue<CLSevent>();
        internal CLSevent GetEvent()
        {
            // Dequeue throws on an empty queue, so callers check Count first, as RunEvent does.
            CLSevent temp = LSTevents.Dequeue();

            switch (temp.eventName)
            {
                case Eventler.connectionComplete:
                    // Handlers may have been removed after queuing; ?. then skips the call. obj
                    // must hold a bool here.
                    eventConnectionComplete?.Invoke((bool)temp.obj);
                    return null;
                case Eventler.error:
                    eventError?.Invoke((string)temp.obj);
                    return null;

                default:
                    return temp;
            }
        }

        /// <summary>
        /// unity = true iken kuyruktaki olayları çağıranın iş parçacığında çalıştırır (Unity'de her karede).
        /// </summary>
        public void RunEvent()
        {
            // Items of other kinds that GetEvent returns are dropped here.
            while (LSTevents.Count > 0)
                GetEvent();
        }


        /// <summary>
        /// The cast selects the Packet overload, so obj stays null.
        /// </summary>
        internal void AddEvent(Eventler eventAdi) { AddEvent(eventAdi, (Packet)null); }
        internal void AddEvent(Eventler eventAdi, object obje)
        {
            LSTevents.Enqueue(new CLSevent()
            {
                eventName = eventAdi,
                obj = obje,
            });
        }
        internal void AddEvent(Eventler eventAdi, Packet packet)
        {
            LSTevents.Enqueue(new CLSevent()
            {
                eventName = eventAdi,
                packet = packet
            });
        }

        /// <summary>
        /// Read at the moment Error or ConnectionComplete runs; items already queued stay queued
        /// until RunEvent, even if this is later set to false.
        /// </summary>
        public bool unity = false;
        internal void Error(string msj)
        {
            if (null != eventError)
            {
                if (unity)
                    AddEvent(Eventler.error, msj);
                else
                    eventError(msj);
            }
        }

        internal void ConnectionComplete(bool state)
        {
            if (null != eventConnectionComplete)
            {
                if (unity)
                    AddEvent(Eventler.connectionComplete, state);
                else
                    eventConnectionComplete(state);
            }
        }

        public virtual void ResetEvent()
        {
            // Items still in the queue remain but raise nothing, because the handlers are now
            // null.
            eventConnectionComplete = null;

            eventError = null;            
        }


        public delegate void delString(string str);
        public delegate void delBool(bool successful);
    }
}

using Locker.Tools.Data.Models;
using Locker.Tools.Tools;
using Newtonsoft.Json;
using Qml.Net;

namespace Locker.Tools.Models
{
    /// <summary>
    /// Qml.Net signals the touch screen can subscribe to for door open and close events.
    /// </summary>
    [Signal("doorOpened")] // Sinal específico para abertura da porta
    [Signal("doorClosed")] // Sinal específico para fechamento da porta (se aplicável)
    public class LockerDoor
    {
        private System.Timers.Timer doorTimer; // Timer para monitorar o estado da porta


        public Cavity door { get; set; }

        [NotifySignal("doorStateChanged")]
        public bool doorState { get; set; }
        
        /// <summary>
        /// async void, so callers cannot await it and exceptions are not returned to them. Each
        /// lock is opened, then read once; polling starts only after all locks.
        /// </summary>
        public async void open()
        {
            Debug.Log("Open port " + door.Name);
            foreach (Lock l in door.Locks)
            {
                // Reported before every lock is opened, so a door with several locks reports
                // opening once per lock.
                Parcel.Instance.DoorOpening(this);
                var openResult = await Program.Hal.OpenAsync(l.Address ?? "", l.Channel, "Modbus");
                bool? state = await Program.Hal.ReadDoorAsync(l.Address ?? "", l.Channel);
                if (state == null)
                {
                    Debug.Log("Door " + door.Name + " failed");
                }
                else if (state == true)
                {
                    Debug.Log("Door " + door.Name + " opened");
                    Parcel.Instance.DoorOpened(this);
                }
                else
                {
                    Debug.Log("Door " + door.Name + " closed");
                }
            }

            // The timer of an earlier opening stops polling, and failures are counted afresh.
            doorTimer?.Dispose();
            counter = 0;
            // Inicia o timer para monitorar o estado da porta
            doorTimer = new System.Timers.Timer();
            doorTimer.Interval = 2000; // Intervalo de 2 segundos
            doorTimer.Elapsed += DoorTimer_Elapsed;
            doorTimer.Start();
        }

        private int counter = 0;

        /// <summary>
        /// Stops on the first read that reports closed, or after five failed reads. Failures are
        /// counted across ticks and locks since the last open, so five in total end polling.
        /// </summary>
        private async void DoorTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            foreach (Lock l in door.Locks)
            {
                bool? state = await Program.Hal.ReadDoorAsync(l.Address ?? "", l.Channel);
                if (state == null)
                {
                    counter = counter + 1;
                    // Fires at the fifth failure; a tick already running may still read the
                    // remaining locks.
                    if (counter >= 5)
                    {
                        doorTimer.Stop();
                        Parcel.Instance.DoorError(this);
                    }

                    Debug.Log("Door " + door.Name + " failed");
                    
                }
                else if (state == false)
                {
                    Debug.Log("Door " + door.Name + " closed");
                    Parcel.Instance.DoorClosed(this);
                    doorTimer.Stop();
                }
                else
                {
                    Debug.Log("Door " + door.Name + " opened");
                }
            }
        }
        
        [NotifySignal("temperatureChanged")]
        public int temperature { get; set; } = 0;
        [NotifySignal("temperatureErrorChanged")]
        public bool temperatureError { get; set; } = false;
        [NotifySignal("numberChanged")]
        public string number { get; set; } = "";
        [NotifySignal("assignedChanged")]
        public bool assigned { get; set; } = false;

    }
}

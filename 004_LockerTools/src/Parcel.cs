/*
 * Parcel passes door events from the hardware side to QML. The constructor stores itself in the
 * static Instance, so the most recently created Parcel is the one reachable there. Each Door
 * method records the door, logs it and raises the matching signal through Dispatcher.Run. Before
 * Dispatcher.Init the signals are dropped, but the door is still recorded.
 */
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Locker.Tools.Models;
using Qml.Net;
using Locker.Tools.Tools;

namespace Locker.Tools
{
    [Signal("doorOpened")]
    [Signal("doorClosed")]
    [Signal("doorOpening")]
    [Signal("doorError")]
    public class Parcel
    {
        public static Parcel Instance;

        public List<LockerDoor> doors { get; set; } = new List<LockerDoor>();

        public LockerDoor door { get; set; }

        public Product product { get; set; }

        public Parcel()
        {
            Instance = this;            
        }

        public void DoorOpened(LockerDoor door)
        {
         
            // The door is stored before the signal is queued so QML handlers that read door see
            // this event's door.
            this.door = door;

            // The null-conditional lets a null door be logged instead of throwing.
            Debug.Log("Door Open: " +  door?.ToString());
            
            Dispatcher.Run(delegate { 
                // The signal names here are literal strings and must match the Signal attributes
                // above.
                Signals.ActivateSignal(this, "doorOpened");
            });

        }
        
        public void DoorClosed(LockerDoor door)
        {

            this.door = door;

            Debug.Log("Door Close: " + door?.ToString());
            
            Dispatcher.Run(delegate
            {
                Signals.ActivateSignal(this, "doorClosed");
            });

        }
        
        public void DoorError(LockerDoor door)
        {
            this.door = door;

            Debug.Log("Door Error: " + door?.ToString());
            
            Dispatcher.Run(delegate
            {
                Signals.ActivateSignal(this, "doorError");
            }
            );

        }

        public void DoorOpening(LockerDoor door)
        {
            this.door = door;

            Debug.Log("Door Opening: " + door?.ToString());
            
            Dispatcher.Run(delegate
            {
                Signals.ActivateSignal(this, "doorOpening");
            }
            );
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Locker.Tools.Hardware.Frames;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Class that prepares a queue to deliver serial requests
    /// </summary>
    public class SerialSender
    {
        /// <summary>
        /// Serial port to be used
        /// </summary>
        private readonly SerialPort _port;
        
        /// <summary>
        /// List of frames that need to be sent
        /// </summary>
        private readonly List<SerialRequest> _frames;
        
        /// <summary>
        /// Thread to process frames
        /// </summary>
        private Thread _sendThread;
        
        /// <summary>
        /// Variable to be used to stop the sending loop
        /// </summary>
        private bool _enabled = true;

        /// <summary>
        /// Constructor
        /// Creates send thread and frames list
        /// </summary>
        /// <param name="port"></param>
        public SerialSender(SerialPort port)
        {
            // The port is not opened here and may be opened later; the loop checks it each pass.
            _port = port;
            _frames = new List<SerialRequest>();
            // The thread is created but not started until Start.
            _sendThread = new Thread(Process);
        }

        /// <summary>
        /// Add a serial frame to be sent with a certain priority
        /// </summary>
        /// <param name="frame">Serial Frame to be sent</param>
        /// <param name="priority">Priority, lower values are sent first</param>
        public SerialRequest Send(SerialFrame frame, int priority = 10)
        {
            // A null frame is rejected before it can reach the queue.
            if (frame == null) throw new ArgumentNullException(nameof(frame));
            //Create serial request object
            SerialRequest request = new(frame, priority);
            //Add to the List
            //Locke section because sorting the list
            lock (_frames)
            {
                // Adding and sorting under the same lock the send loop uses keeps it from reading
                // a half-sorted list.
                _frames.Add(request);
                // List.Sort is not stable, so requests of equal priority are not guaranteed to
                // stay in arrival order.
                _frames.Sort(delegate (SerialRequest x, SerialRequest y)
                {
                    // Null entries sort first, though Send never adds one.
                    if (x == null && y == null) return 0;
                    else if (x == null) return -1;
                    else if (y == null) return 1;
                    else return x.Priority.CompareTo(y.Priority);
                });
            }
            //return request object
            return request;
        }

        /// <summary>
        /// Stop the thread that is processing frames to be sent.
        /// </summary>
        public void Stop()
        {
            // The flag only ends the loop after its current pass; queued requests remain and go
            // out on the next Start.
            Locker.Tools.Tools.Debug.Log("SerialSender stopped!");
            // This flag is read by another thread without volatile, so the loop may not see the
            // change at once.
            _enabled = false;
        }

        /// <summary>
        /// Start the thread that is processing frames to be sent.
        /// </summary>
        public void Start()
        {
            Locker.Tools.Tools.Debug.Log("SerialSender started!");
            // The flag is set before the thread check so a loop still running keeps going.
            _enabled = true;
            // If the old thread has not yet left its loop after Stop, it is reused and no new
            // thread is made.
            if (!_sendThread.IsAlive)
            {
                // A finished thread cannot be restarted, so a fresh one is built.
                if (_sendThread.ThreadState != ThreadState.Unstarted)
                {
                    _sendThread = new Thread(Process);
                }
                // This is a foreground thread, so while enabled it keeps the process alive.
                _sendThread.Start();
            }
        }

        /// <summary>
        /// Processing Frames Method (Private)
        /// </summary>
        private void Process()
        {
            //Always running
            while (_enabled)
            {
                // When the port is closed, requests wait in the queue and their timeouts have not
                // started.
                SerialPort port = _port;
                //Test if port and frames are available
                if (port != null && port.IsOpen)
                {
                    //Avoid changes during processing frames
                    lock (_frames)
                    {
                        //Test frames available
                        if (_frames.Count > 0)
                        {
                            //Send frames in the queue
                            string message = _frames[0].Message;
                            //Start waiting for response frame
                            _frames[0].StartTimeout();
                            //Remove Frames From the queue
                            _frames.RemoveAt(0);
                            //Check port available
                            port = _port;
                            // The port is checked again because it may close between the first
                            // check and the write.
                            if (port != null && port.IsOpen)
                            {
                                // A port that fails the write loses this frame only, as below.
                                try
                                {
                                    //send command
                                    _port.WriteLine(message);
                                }
                                catch (Exception e)
                                {
                                    Locker.Tools.Tools.Debug.Error("Frame not sent: " + message + " " + e.Message);
                                }
                            }
                            else
                            {
                                // The request was already removed and its timeout started, so its
                                // waiter times out after this.
                                Locker.Tools.Tools.Debug.Log("Door Closed! Frame not sent: " + message);
                            }
                        }
                    }
                }
                //Wait a little bit before send frames again to avoid collisions
                Thread.Sleep(10);
            }
        }
    }
}

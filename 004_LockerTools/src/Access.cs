/*
 * Authenticator is the login object QML talks to. Its public methods either raise a declared
 * signal through Signals.ActivateSignal or, for card logins, record the user's rights before
 * signalling. isMaster and isMaintenance hold those rights until logout clears them, and
 * enableAuth and disableAuth switch EnabledAuth. Access is an empty type, used only as the type of
 * the maintenance and transporter properties.
 */
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Locker.Tools.Models;
using Qml.Net;
using System.Diagnostics;

namespace Locker.Tools
{
    public class Access
    {  
        public Access() { }       
    }

    /// <summary>
    /// Each attribute declares a signal QML can connect to. The method of the same name raises it
    /// with the declared argument type, and nameof keeps the two names in step.
    /// </summary>
    [Signal("authenticated")]
    [Signal("authenticatedUser")]
    [Signal("authenticatedMaintenance")]
    [Signal("authenticationFailed")]
    [Signal("requestClientLogin", NetVariantType.String)]
    [Signal("tooManyRetries", NetVariantType.Long)]
    [Signal("authenticatedParcel", NetVariantType.Object)]
    public class Authenticator
    {
        public bool isMaster { get; set; } = false;
        public bool isMaintenance { get; set; } = false;
       
        /// <summary>
        /// The setter is internal, so code outside this assembly, QML included, can change it only
        /// through enableAuth and disableAuth.
        /// </summary>
        public bool EnabledAuth { get; internal set; } = true;

        public Parcel parcel { get; set; }
        public Access maintenance { get; set; }

        public Access transporter { get; set; }

        public void enableAuth()
        {
            Tools.Debug.Log("Enabled auth");

            EnabledAuth = true;
        }

        public void disableAuth()
        {
            Tools.Debug.Log("Disabled auth");

            EnabledAuth = false;
        }

        public void logout()
        {
            isMaintenance = false;
            isMaster = false;
        }

        public void authenticateParcel(string otp)
        {            
            Console.WriteLine("Auth with otp");

            // No one-time code is issued or stored here to check otp against, so it is refused.
            authenticationFailed();
        }

        public void authenticateMaintenance(string code)
        {
            Console.WriteLine("Auth with code");

            // No maintenance code is stored here to check code against, so it is refused;
            // maintenance users log in with their card.
            authenticationFailed();
        }

        public void authenticateCourier(string courierId, string courierPin)
        {
            Console.WriteLine("Auth " + courierId + " with pin");            
        }

        public void requestClientLogin(string parcelNumber)
        {
            Signals.ActivateSignal(this, nameof(requestClientLogin), parcelNumber);
        }

        public void tooManyRetries(long secondsRemaining)
        {
            Signals.ActivateSignal(this, nameof(tooManyRetries), secondsRemaining);
        }

        public void authenticatedParcel(Parcel p)
        {
            Signals.ActivateSignal(this, nameof(authenticatedParcel), p);
        }

        public void authenticatedUser(User user)
        {
            // user.Name is read first, so a null user throws before any flag changes.
            Tools.Debug.Log("Signalling... user: " + user.Name);

            isMaintenance = user.AccessType == AccessType.Maintenance;
            // A Maintenance user gets both flags true, a Master user gets only isMaster, and any
            // other access type clears both; maintenance rights therefore always include master
            // rights.
            isMaster = user.AccessType == AccessType.Maintenance || user.AccessType == AccessType.Master;

            // The flags are set before signalling so handlers already see the new rights.
            Signals.ActivateSignal(this, nameof(authenticatedUser));            
        }

        public void authenticated()
        {
            Signals.ActivateSignal(this, nameof(authenticated));
        }


        public void authenticatedMaintenance()
        {
            Signals.ActivateSignal(this, nameof(authenticatedMaintenance));
        }

        public void authenticationFailed()
        {
            Signals.ActivateSignal(this, nameof(authenticationFailed));
        }
    }
}

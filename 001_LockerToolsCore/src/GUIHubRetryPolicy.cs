/*
 * SignalR reconnect policy that always waits ten seconds and never returns null, so retries never
 * stop.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;

namespace Locker.Tools.Core
{
    public class GUIHubRetryPolicy : IRetryPolicy
    {
        public TimeSpan? NextRetryDelay(RetryContext retryContext)
        {
            return TimeSpan.FromSeconds(10);
        }
    }
}

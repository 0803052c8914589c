// Stand-in for Xamarin.Essentials (no registry serves it here) and for the phone's radios: network access, the
// location permission and the position come from StandIn.DeviceState, which the phone stand-in and the tests set.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceState.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            if (!DeviceState.LocationAllowed)
                throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
            var fix = DeviceState.Location;
            if (fix == null)
                throw new FeatureNotEnabledException("Location services are not enabled on device.");
            return Task.FromResult(new Location(fix.Latitude, fix.Longitude));
        }
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(DeviceState.LocationAllowed ? PermissionStatus.Granted : PermissionStatus.Denied);
        }
    }
}

namespace Xamarin.Forms.StandIn
{
    /// <summary>The stand-in phone's radios: on the Internet until switched off, location not allowed until set.</summary>
    public static class DeviceState
    {
        static bool online = true;
        static IWebProxy onlineProxy;

        public static bool LocationAllowed { get; set; }

        /// <summary>The GPS fix, or null when there is none.</summary>
        public static Xamarin.Essentials.Location Location { get; set; }

        /// <summary>Offline, the phone's requests go nowhere: they fail as on a phone with no network.</summary>
        public static bool Online
        {
            get { return online; }
            set
            {
                var defaultProxy = typeof(HttpClient).GetProperty("DefaultProxy");
                if (online && !value)
                {
                    onlineProxy = (IWebProxy)defaultProxy.GetValue(null);
                    defaultProxy.SetValue(null, new NoNetwork());
                }
                else if (!online && value)
                {
                    defaultProxy.SetValue(null, onlineProxy);
                }
                online = value;
            }
        }

        /// <summary>A route to nowhere: a loopback port that takes each connection and drops it at once.</summary>
        class NoNetwork : IWebProxy
        {
            static Uri nowhere;

            public NoNetwork()
            {
                if (nowhere != null)
                    return;
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                nowhere = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                Task.Run(async () =>
                {
                    while (true)
                        (await listener.AcceptTcpClientAsync()).Close();
                });
            }

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination) => nowhere;

            public bool IsBypassed(Uri host) => false;
        }
    }
}

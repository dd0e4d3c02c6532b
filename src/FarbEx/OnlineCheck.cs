/*
 * Fetches the latest version code in the background and, if it is greater than Helper.VersionCode,
 * stores it and raises the handler given to the constructor. VersionCode returns the local code
 * until a higher one arrives.
 */
using System;
using System.Net;

namespace FarbEx
{
    class OnlineCheck
    {
        private const string baseURL = "http://www.updates.example/cgi-bin/coloratorversioncheck.php";
        private System.Net.WebClient wc = null;

        private EventHandler newVersionFound = null;
        private int receivedVersionCode = Helper.VersionCode;
        public OnlineCheck(EventHandler newVersionEvent)
        {
            try
            {
                // With a null handler no request is sent, so VersionCode stays the local value.
                if (newVersionEvent != null)
                {
                    newVersionFound = newVersionEvent;
                    wc = new WebClient();
                    wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
                    // FARBEX_UPDATE_URL, when set, replaces the built-in address; the download
                    // runs asynchronously and ends in wc_DownloadStringCompleted.
                    wc.DownloadStringAsync(new Uri(Environment.GetEnvironmentVariable("FARBEX_UPDATE_URL") ?? baseURL));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public int VersionCode { get { return receivedVersionCode; } }

        void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                if (!e.Cancelled)
                {
                    if (e.Error == null)
                    {
                        try
                        {
                            // The response body must be a plain integer such as "42"; anything
                            // else throws and is only written to the console.
                            int val = Convert.ToInt32(e.Result);
                            if (val > Helper.VersionCode)
                            {
                                receivedVersionCode = val;
                                // The handler gets null event args; the new code is read through
                                // VersionCode.
                                newVersionFound(this, null);
                            }
                        }
                        catch (Exception x)
                        {
                            Console.WriteLine(x);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
            }
        }
    }
}

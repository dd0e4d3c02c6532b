// Stand-in for the maker's update server, which cannot be reached from here: on 127.0.0.1 only,
// it answers each GET with the newest version code as plain text, until it is stopped.
// Usage: mono UpdateServer.exe <port> <versioncode>
using System;
using System.Net;
using System.Text;

namespace UpdateServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            byte[] answer = Encoding.ASCII.GetBytes(args[1]);
            Console.WriteLine("Update server stand-in on http://127.0.0.1:" + args[0] + "/ answers " + args[1]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}

// Stand-in for the program's web API (statistics, error reports, file upload and update check),
// for use on this machine only. Start it as
//   dotnet run --project stubs/WebApiStub -- <port> <latest-version-reply>
// and point apiUrl in DrateLor.exe.config at http://127.0.0.1:<port>/api/.
// Each report is appended as one line to the log file it names on start and answered "OK";
// getLatestVersion.php answers the reply it was started with. Any other path gets 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("Usage: WebApiStub <port> <latest-version-reply>");
            return;
        }

        string logFile = Path.GetFullPath("webapi-stub.log");
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/api/");
        listener.Start();
        Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/api/");
        Console.WriteLine("Logging reports to " + logFile);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string page = context.Request.Url.AbsolutePath.Substring("/api/".Length);
            string reply = "OK";

            if (page == "statistics.php" || page == "exceptionLog.php")
            {
                var query = context.Request.QueryString;
                Log(logFile, page, query.AllKeys.Select(key => key + "=" + query[key]));
            }
            else if (page == "uploadExceptionSource.php")
            {
                // The body is the form "reportid=<id>&userFileContent=<file text>", URL-encoded.
                var form = System.Web.HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream, Encoding.ASCII).ReadToEnd());
                Log(logFile, page, form.AllKeys.Select(key => key + "=" + form[key]));
            }
            else if (page == "getLatestVersion.php")
            {
                reply = args[1];
            }
            else
            {
                context.Response.StatusCode = 404;
                reply = "Not found";
            }

            byte[] data = Encoding.UTF8.GetBytes(reply);
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }

    // One line a report: the page, then each field; line breaks inside a field are written as \n.
    static void Log(string logFile, string page, System.Collections.Generic.IEnumerable<string> fields)
    {
        string line = page + "\t" + string.Join("\t", fields).Replace("\r\n", "\\n").Replace("\n", "\\n");
        File.AppendAllText(logFile, line + Environment.NewLine);
        Console.WriteLine(line);
    }
}

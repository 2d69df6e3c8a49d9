// Stand-in for the spreadsheet web service that OtherGames reads. A GET with ssid, sheet, pass and
// action=GetData answers that sheet's rows from sheets.json beside it as a JSON array; a wrong password
// answers "Incorrect Password." in JSON quotes. It also serves the blank placeholder image (blank.png)
// that the rows name in img, as a link on this service. Listens on 127.0.0.1 only.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class SheetService
{
    public static void Main(string[] args)
    {
        using (var listener = Start(int.Parse(args[0])))
        {
            Console.WriteLine("Sheet service on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(() => Serve(listener));
        return listener;
    }

    private static void Serve(HttpListener listener)
    {
        var folder = AppContext.BaseDirectory;
        var data = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "sheets.json")));
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            var query = context.Request.QueryString;
            var rows = data["sheets"][query["sheet"] ?? string.Empty];
            byte[] body = null;
            if (context.Request.Url.AbsolutePath == "/blank.png")
            {
                body = File.ReadAllBytes(Path.Combine(folder, "blank.png"));
            }
            else if (query["action"] == "GetData" && query["ssid"] == (string)data["ssid"] && rows != null)
            {
                if (query["pass"] != (string)data["pass"])
                {
                    body = Encoding.UTF8.GetBytes("\"Incorrect Password.\"");
                }
                else
                {
                    var answer = rows.DeepClone();
                    foreach (var row in answer.AsArray())
                    {
                        row["img"] = "http://" + context.Request.Url.Authority + "/" + (string)row["img"];
                    }
                    body = Encoding.UTF8.GetBytes(answer.ToJsonString());
                }
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.OutputStream.Write(body ?? new byte[0]);
            context.Response.Close();
        }
    }
}

// Stand-in for the online script conversion server (the maker's billed service), not a converter.
// It answers FileBatchConvert's POST of an HTTPScriptPack with the same pack, in which every
// batch-separator line GO becomes a line "/" and the batches and CREATE statements are counted.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using TSQL2PLSQL;

namespace ConvertServer
{
    public static class Program
    {
        private static readonly Regex m_GoLine = new Regex(@"^[ \t]*go[ \t]*(?=\r?$)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        private static readonly Regex m_CreateObject = new Regex(@"\bCREATE\s+(TABLE|VIEW|PROCEDURE|PROC|FUNCTION|TRIGGER)\b", RegexOptions.IgnoreCase);

        public static void Main(string[] args)
        {
            string sPrefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8000/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(sPrefix);
            listener.Start();
            Console.WriteLine("ConvertServer listening on " + sPrefix);
            while (true)
            {
                Answer(listener.GetContext());
            }
        }

        private static void Answer(HttpListenerContext ctx)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
            string sBody;
            using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.Default))
                sBody = sr.ReadToEnd();

            string sAnswer;
            try
            {
                HTTPScriptPack pack = jss.Deserialize<HTTPScriptPack>(sBody);
                string sScript = pack.SQLScriptContext ?? "";
                pack.ConvertStatments = m_GoLine.Split(sScript).Count(batch => batch.Trim().Length > 0);
                pack.ConvertObjects = m_CreateObject.Matches(sScript).Count;
                pack.SQLScriptContext = m_GoLine.Replace(sScript, "/");
                pack.ChargePoint = 0;
                pack.ConvertSuccessed = true;
                sAnswer = jss.Serialize(pack);
                ctx.Response.StatusCode = 200;
                Console.WriteLine("{0} {1}: {2} objects, {3} statements", ctx.Request.HttpMethod, ctx.Request.RawUrl, pack.ConvertObjects, pack.ConvertStatments);
            }
            catch (Exception e)
            {
                sAnswer = e.Message;
                ctx.Response.StatusCode = 500;
                Console.WriteLine("{0} {1}: 500 {2}", ctx.Request.HttpMethod, ctx.Request.RawUrl, e.Message);
            }

            byte[] data = Encoding.Default.GetBytes(sAnswer);
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}

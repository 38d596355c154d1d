// Stand-in for the lesson server, the image host and the countries service that the game talks to.
// JSON in and out; its data is read from LessonData/ beside it; users and tokens live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public class LessonServer
{
    private readonly HttpListener m_Listener = new HttpListener();
    private readonly string m_Folder = Path.Combine(AppContext.BaseDirectory, "LessonData");
    private readonly JObject m_Data;
    private readonly Dictionary<string, JObject> m_Users = new Dictionary<string, JObject>();
    private readonly HashSet<string> m_Tokens = new HashSet<string>();

    public LessonServer(int port)
    {
        m_Data = JObject.Parse(File.ReadAllText(Path.Combine(m_Folder, "data.json")));
        foreach (JObject user in m_Data["Users"])
        {
            m_Users[(string)user["UserName"]] = user;
        }
        m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 6963;
        LessonServer server = new LessonServer(port);
        server.Start();
        Console.WriteLine("lesson server on http://127.0.0.1:" + port + "/");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public void Start()
    {
        m_Listener.Start();
        Task.Run(async () =>
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_Listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                lock (m_Users)
                {
                    Handle(context);
                }
            }
        });
    }

    public void Stop()
    {
        m_Listener.Close();
    }

    void Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        int status = 200;
        byte[] answer;
        try
        {
            if (path.StartsWith("/imgRes/"))
            {
                string file = Path.Combine(m_Folder, "imgRes", Path.GetFileName(path));
                status = File.Exists(file) ? 200 : 404;
                answer = status == 200 ? File.ReadAllBytes(file) : new byte[0];
            }
            else
            {
                JObject body = context.Request.HttpMethod == "POST"
                    ? JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd())
                    : null;
                JToken data = Answer(path, body, ref status);
                answer = Encoding.UTF8.GetBytes(data == null ? "{}" : data.ToString());
            }
        }
        catch (Exception e)
        {
            status = 400;
            answer = Encoding.UTF8.GetBytes(new JObject { ["Msg"] = e.Message }.ToString());
        }
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
    }

    static JObject Ack(string code, JToken data)
    {
        return new JObject { ["Code"] = code, ["Data"] = data };
    }

    JToken Answer(string path, JObject body, ref int status)
    {
        switch (path)
        {
            case "/versionedData":
                return Ack("200", new JObject { ["TableVersion"] = m_Data["TableVersion"], ["Musicnote"] = m_Data["Musicnote"] });
            case "/rest/v2/all":
                return JArray.Parse(File.ReadAllText(Path.Combine(m_Folder, "countries.json")));
            case "/registUser":
                return Register((string)body["UserName"], (string)body["UserPwd"]);
            case "/userLogin":
                return Login((string)body["UserName"], (string)body["UserPwd"]);
            case "/musicModule":
            case "/termList":
            case "/lessonDetail":
                if (!m_Tokens.Contains((string)body["Token"] ?? string.Empty))
                {
                    status = 401;
                    return Ack("401", null);
                }
                return Lessons(path, body, ref status);
        }
        status = 404;
        return null;
    }

    JObject Register(string name, string password)
    {
        string result = "用户名已存在";
        if (!m_Users.ContainsKey(name))
        {
            m_Users[name] = new JObject { ["UserName"] = name, ["UserPwd"] = password, ["NickName"] = name };
            result = "注册成功";
        }
        return Ack("200", new JObject { ["Result"] = result });
    }

    JObject Login(string name, string password)
    {
        JObject user;
        if (name == null || !m_Users.TryGetValue(name, out user) || (string)user["UserPwd"] != password)
        {
            return Ack("201", null);
        }
        string token = Guid.NewGuid().ToString("N");
        m_Tokens.Add(token);
        return Ack("200", new JObject { ["Token"] = token, ["NickName"] = user["NickName"] });
    }

    JToken Lessons(string path, JObject body, ref int status)
    {
        if (path == "/musicModule")
        {
            return Ack("200", m_Data["Modules"]);
        }
        if (path == "/termList")
        {
            JToken terms = m_Data["Terms"][(string)body["Part"] ?? string.Empty];
            if (terms == null)
            {
                return Ack("200", null);
            }
            // A chapter names its lessons by id; the answer carries each lesson's course data.
            JArray answer = (JArray)terms.DeepClone();
            foreach (JObject chapter in answer.SelectTokens("$[*].TermDetail[*]"))
            {
                JArray lessons = new JArray();
                foreach (JToken id in chapter["Lessons"])
                {
                    JObject course = (JObject)m_Data["Lessons"][(string)id].DeepClone();
                    course.Remove("Detail");
                    lessons.Add(course);
                }
                chapter["Lessons"] = lessons;
            }
            return Ack("200", answer);
        }
        JToken lesson = m_Data["Lessons"][(string)body["LessonId"] ?? string.Empty];
        if (lesson == null)
        {
            status = 404;
            return Ack("404", null);
        }
        return Ack("200", lesson["Detail"]);
    }
}

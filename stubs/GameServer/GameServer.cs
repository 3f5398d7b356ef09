//Stands in for the game's web server: users, their best results per level and the ranking, kept in memory
using System.Net;
using System.Text;

public class GameServer
{
	HttpListener listener = new HttpListener();
	Thread thread;
	Dictionary<string, int> userIds = new Dictionary<string, int>();
	Dictionary<int, string> usernames = new Dictionary<int, string>();
	//Best score and its time, by user and level
	Dictionary<(int, int), (int score, string time)> bestResults = new Dictionary<(int, int), (int, string)>();

	public static void Main(string[] args)
	{
		GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Listening on " + server.listener.Prefixes.First());
		server.thread.Join();
	}

	public GameServer(int port)
	{
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			byte[] reply = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath, context.Request.QueryString));
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	string Answer(string path, System.Collections.Specialized.NameValueCollection query)
	{
		int userId, levelId, score;
		switch (path)
		{
		case "/login":
			string username = query["username"];
			if (string.IsNullOrEmpty(username))
				return "error";
			if (!userIds.ContainsKey(username))
			{
				userIds[username] = userIds.Count + 1;
				usernames[userIds[username]] = username;
			}
			return userIds[username].ToString();

		case "/setResults":
			if (!int.TryParse(query["user_id"], out userId) || !int.TryParse(query["level_id"], out levelId)
				|| !int.TryParse(query["score"], out score) || query["time"] == null)
				return "error";
			(int score, string time) best;
			if (!bestResults.TryGetValue((userId, levelId), out best) || score > best.score)
				bestResults[(userId, levelId)] = (score, query["time"]);
			return "ok";

		case "/getUserResults":
			int.TryParse(query["user_id"], out userId);
			int.TryParse(query["level_id"], out levelId);
			(int score, string time) result;
			if (!bestResults.TryGetValue((userId, levelId), out result))
				return "error";
			return result.score + "|" + result.time;

		case "/getRanking":
			IEnumerable<string> rows = bestResults.GroupBy(r => r.Key.Item1)
				.Select(user => (name: usernames.GetValueOrDefault(user.Key, "user " + user.Key), total: user.Sum(r => r.Value.score)))
				.OrderByDescending(row => row.total).Take(10).Select(row => row.name + "|" + row.total);
			return string.Join("\n", rows);
		}
		return "error";
	}
}

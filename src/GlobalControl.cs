//What outlives a scene load
public static class GlobalControl
{
	//-1: nobody logged in
	public static int globalUserId = -1;
	public static string globalUsername;

	//0: the main menu, 1 to 3: the level being played
	public static int globalLevelId = 0;

	//Score a level must reach, out of the 100 that 10 questions of 10 points give
	public static int levelGoalScore = 70;

	//Server address and the URLs built from it
	public static string globalServerIp;
	public static string loginURL;
	public static string getUserResultsURL;
	public static string setResultsURL;
	public static string getRankingURL;

	static GlobalControl()
	{
		AjustServerIp("localhost:8080");
	}

	public static void AjustServerIp(string ip)
	{
		globalServerIp = ip;
		loginURL = "http://" + ip + "/login";
		getUserResultsURL = "http://" + ip + "/getUserResults";
		setResultsURL = "http://" + ip + "/setResults";
		getRankingURL = "http://" + ip + "/getRanking";
	}
}

//Pages of the main menu and of the pause menu
public enum Page { None, Main, Options, Leaderboard, LevelSelection }

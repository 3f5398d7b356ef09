//States of the level's state machine in GameManager
public enum LevelState { introduction, initiated, ended, transition }

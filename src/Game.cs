/*
 * Global pause state: Pause and Play set isPaused, which only this class can write. They then
 * notify the OnGamePaused or OnGamePlayed subscribers, skipping the call when none are attached.
 */
using UnityEngine;

public static class Game {

    public delegate void GameHandler();
    public static event GameHandler OnGamePaused;
    public static event GameHandler OnGamePlayed;

    public static bool isPaused { get; private set; }

    public static void Pause() {
        isPaused = true;
        if (OnGamePaused != null)
            OnGamePaused();
    }

    public static void Play() {
        isPaused = false;
        if (OnGamePlayed != null)
            OnGamePlayed();
    }

}

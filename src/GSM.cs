/*
 * Sends game events to the GameSparks server as LogEventRequests, each keyed by an event name and
 * carrying named attributes. The answer arrives later through the callback passed to Send, which
 * logs any error. For scores, a failed request is passed on to the caller as null.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// The game's calls to its GameSparks server.
/// </summary>
public class GSM {

    /// <summary>
    /// Callers get no result from this call, and only errors are logged.
    /// </summary>
    public static void logAds(int adsId, string action) {
        new LogEventRequest().SetEventKey("LOG_ADS")
            .SetEventAttribute("ADS_ID", adsId)
            .SetEventAttribute("ACTION", action)
            .Send((LogEventResponse response) => {
                if (response.HasErrors) {
                    Debug.Log("logAds error :: " + adsId + " - " + action);
                }
            });
    }

    /// <summary>
    /// cb gets the server's answer, or null when it answers with an error.
    /// </summary>
    public static void sendHighScore(string songId, int score, int star, Action<GSData> cb) {
        new LogEventRequest().SetEventKey("SUBMIT_SCORE")
            .SetEventAttribute("SONG_ID", songId)
            .SetEventAttribute("SCORE", score)
            .SetEventAttribute("STAR", star)
            .Send((LogEventResponse response) => {
                if (response.HasErrors) {
                    Debug.Log("sendHighScore error :: " + songId);
                    cb(null);
                }
                else {
                    // ScriptData is the data that the server's event script attached to its
                    // answer.
                    cb(response.ScriptData);
                }
            });
    }
}

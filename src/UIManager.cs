/*
 * Holds the match UI. Awake sets the static Instance so other code can reach it. Per-player scores
 * live in a four-slot array, and each change is mirrored into that player's text. An announcement
 * stays until Update sees its end time pass, then the text is cleared; since _announcementEndsAt
 * starts at 0, the text is cleared from the first frame. EndGame shows the end screen with the
 * four scores passed in, and GetScores copies the array into a Temp NativeList.
 */
using TMPro;
using Unity.Collections;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    /// <summary>
    /// One text per player, indexed by player number minus one.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI[] _scoreTexts;
    [SerializeField]
    private TextMeshProUGUI _announcementText;
    [SerializeField]
    private GameObject _endScreen;
    [SerializeField]
    private TextMeshProUGUI _endScoresText;

    private readonly int[] _scores = new int[4];
    private float _announcementEndsAt;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // The announcement goes once its time is up.
        if (Time.time >= _announcementEndsAt)
        {
            _announcementText.text = "";
        }
    }

    public void AddScore(int playerNumber, int amount)
    {
        // playerNumber runs from 1 to 4. For example, player 2 adding 5 to a score of 3 sets slot
        // 1 to 8 and its text to "8". A playerNumber of 0 or 5 throws IndexOutOfRangeException.
        _scores[playerNumber - 1] += amount;
        _scoreTexts[playerNumber - 1].text = _scores[playerNumber - 1].ToString();
    }

    public void SendAnnouncement(string text, float seconds)
    {
        _announcementText.text = text;
        _announcementEndsAt = Time.time + seconds;
    }

    public void EndGame(int player1Score, int player2Score, int player3Score, int player4Score)
    {
        _endScreen.SetActive(true);
        _endScoresText.text = $"Player 1: {player1Score}\nPlayer 2: {player2Score}\nPlayer 3: {player3Score}\nPlayer 4: {player4Score}";
    }

    public NativeList<int> GetScores()
    {
        var scores = new NativeList<int>(4, Allocator.Temp);
        foreach (int score in _scores)
        {
            scores.Add(score);
        }
        return scores;
    }
}

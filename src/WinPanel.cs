/*
 * Writes a won round's score, best score and level into three text fields set from the inspector;
 * each method replaces its text with the number in decimal form.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win panel's score, best score and level.
/// </summary>
public class WinPanel : MonoBehaviour
{
    [SerializeField] Text scoreText;
    [SerializeField] Text bestScoreText;
    [SerializeField] Text guanQiaText;

    public void ShowScoreImage(int score)
    {
        scoreText.text = score.ToString();
    }

    public void ShowBestScoreImage(int bestScore)
    {
        bestScoreText.text = bestScore.ToString();
    }

    public void ShowGuanQia(int level)
    {
        guanQiaText.text = level.ToString();
    }
}

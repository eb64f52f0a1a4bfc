/*
 * Writes a lost round's score, level and best score into three text fields set from the inspector;
 * each method replaces its text with the number in decimal form.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lose panel's score, level and best score.
/// </summary>
public class LoseUIPanel : MonoBehaviour
{
    [SerializeField] Text scoreText;
    [SerializeField] Text guanQiaText;
    [SerializeField] Text bestScoreText;

    public void ShowGetScore(int score)
    {
        scoreText.text = score.ToString();
    }

    public void ShowCurrentGuanQia(int level)
    {
        guanQiaText.text = level.ToString();
    }

    public void ShowBestScore(int bestScore)
    {
        bestScoreText.text = bestScore.ToString();
    }
}

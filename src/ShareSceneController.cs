/*
 * Shares a text message containing the best score from Effects.Instance through ShareBunch.
 */
using UnityEngine;

public class ShareSceneController : MonoBehaviour
{
    public void Share()
    {
        ShareBunch.GetInstance().ShareText("Hey! it’s Geometrical Maze! My High Score: " + Effects.Instance.BestScore.ToString("N0") + " #GeometricalMaze");
    }
}

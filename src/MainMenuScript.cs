/*
 * Starts the cutscene on any key press; StartCutScene ignores repeats.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
    [SerializeField] CutSceneScript _cutScene;

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            _cutScene.StartCutScene();
        }
    }
}

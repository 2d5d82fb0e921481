/*
 * Opens the staff tutorial whenever this page is enabled, if a tutorial exists.
 */
using UnityEngine;

public class UIPersonalPage : MonoBehaviour
{

    void OnEnable()
    {

        if (UIGame.instance.tutorial != null)
        {
            UIGame.instance.tutorial.OpenTutorial(false, UIAnimatedTutorial.TutorialType.Personal);
        }
    }

}

/*
 * Menu button handlers that each load one scene by name. They cover the tutorial topics, the
 * breadboard page for each gate, the quiz categories and the simulator instructions, and exitapp
 * quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class main : MonoBehaviour
{
    public void tutorial()
    {
        // Each name must match a scene in the build settings, or loading fails.
        SceneManager.LoadScene ("tutorial content");
    }
    public void exitapp()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    /// <summary>
    /// The simulator is entered through its Instructions scene.
    /// </summary>
    public void simulator()
    {
        SceneManager.LoadScene ("Instructions");
    }
    public void back()
    {
        SceneManager.LoadScene ("main menu");
    }
    public void introduction()
    {
        SceneManager.LoadScene ("introduction");
    }
    /// <summary>
    /// Loads the same scene as tutorial.
    /// </summary>
    public void backtotutorialcontent()
    {
        SceneManager.LoadScene ("tutorial content");
    }
    //number system
    public void numbersystem()
    {
        SceneManager.LoadScene ("number system");
    }
    public void conversion()
    {
        SceneManager.LoadScene ("conversion between number system");
    }
    //logic gates
    public void logicgates()
    {
        SceneManager.LoadScene ("logic gates");
    }
    public void booleanalgebra()
    {
        SceneManager.LoadScene ("boolean algebra");
    }
    public void breadboard()
    {
        SceneManager.LoadScene ("breadboard");
    }
    public void not()
    {
        SceneManager.LoadScene ("not gate to breadboard");
    }
    public void and()
    {
        SceneManager.LoadScene ("and gate to breadboard");
    }
    public void or()
    {
        SceneManager.LoadScene ("or gate to breadboard");
    }
    public void nand()
    {
        SceneManager.LoadScene ("nand gate to breadboard");
    }
    public void nor()
    {
        SceneManager.LoadScene ("nor gate to breadboard");
    }
    /// <summary>
    /// Each quiz entry point loads a separate starting scene for its category.
    /// </summary>
    public void quiz_lg()
    {
        SceneManager.LoadScene ("persistent_lg");
    }
    /// <summary>
    /// Loads the same scene as logicgates.
    /// </summary>
    public void backto_lg()
    {
        SceneManager.LoadScene ("logic gates");
    }
    public void loadQuiz()
    {
        SceneManager.LoadScene ("quiz_category");
    }
    public void quiz_ns()
    {
        SceneManager.LoadScene ("persistent_ns");
    }
    public void quiz_lgates()
    {
        SceneManager.LoadScene ("presistent_lgates");
    }
    public void quiz_ba()
    {
        SceneManager.LoadScene ("persistent_ba");
    }
    /// <summary>
    /// Loads the same scene as loadQuiz.
    /// </summary>
    public void backtocategory()
    {
        SceneManager.LoadScene ("quiz_category");
    }


}

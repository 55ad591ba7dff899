/*
 * Runs every scene-changing handler on the main menu component and checks that each load only
 * takes effect once a frame has passed. It also checks that Escape on the tutorial pages returns
 * to the content list, and steps through the three-page Instructions pager. All tests share
 * Unity's single active scene and static events, so the assembly-wide setting turns off parallel
 * runs to keep one test's scene loads out of another's asserts.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// Read fresh on every access, so each assert sees the scene as it stands after whatever frames
    /// the host has run.
    /// </summary>
    static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Each pair holds a handler to call on the main component and the scene name it must end in,
    /// exactly as the names are spelled.
    /// </summary>
    [Fact]
    public void EachHandlerOfMainLoadsItsSceneWhenTheFrameEnds()
    {
        (Action<main> handler, string scene)[] handlers =
        {
            (page => page.tutorial(), "tutorial content"), (page => page.simulator(), "Instructions"),
            (page => page.back(), "main menu"), (page => page.introduction(), "introduction"),
            (page => page.backtotutorialcontent(), "tutorial content"), (page => page.numbersystem(), "number system"),
            (page => page.conversion(), "conversion between number system"), (page => page.logicgates(), "logic gates"),
            (page => page.booleanalgebra(), "boolean algebra"), (page => page.breadboard(), "breadboard"),
            (page => page.not(), "not gate to breadboard"), (page => page.and(), "and gate to breadboard"),
            (page => page.or(), "or gate to breadboard"), (page => page.nand(), "nand gate to breadboard"),
            (page => page.nor(), "nor gate to breadboard"), (page => page.quiz_lg(), "persistent_lg"),
            (page => page.backto_lg(), "logic gates"), (page => page.loadQuiz(), "quiz_category"),
            (page => page.quiz_ns(), "persistent_ns"), (page => page.quiz_lgates(), "presistent_lgates"),
            (page => page.quiz_ba(), "persistent_ba"), (page => page.backtocategory(), "quiz_category")
        };
        foreach ((Action<main> handler, string scene) in handlers)
        {
            // Starting in the target scene would make the before and after asserts identical, so
            // the handler that goes to "main menu" starts from "tutorial content" instead; for
            // example, back() runs with from = "tutorial content".
            string from = scene == "main menu" ? "tutorial content" : "main menu";
            Host.Start(from);
            // The component is looked up afresh because Host.Start replaced the previous scene's
            // objects.
            handler(Object.FindObjectOfType<main>());
            // Right after the call the old scene is still active, which shows the load is deferred
            // rather than immediate.
            Assert.Equal(from, ActiveScene);
            Host.Frames(1);
            Assert.Equal(scene, ActiveScene);
        }

        // The flag is set through Application.quitting, so exitapp must raise that event before it
        // returns.
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Object.FindObjectOfType<main>().exitapp();
        // The handler is removed again so a later quit elsewhere cannot touch this closure.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void EscapeOnATutorialPageReturnsToTutorialContent()
    {
        // The quiz category page is expected to follow the same Escape rule as the four tutorial
        // pages.
        foreach (string page in new[] { "introduction", "number system", "logic gates", "boolean algebra", "quiz_category" })
        {
            Host.Start(page);
            Host.PressKey(KeyCode.Escape);
            Assert.Equal("tutorial content", ActiveScene);
        }
    }

    [Fact]
    public void InstructionsPageWithTheEndButtonsHiddenThenSkipOrGoBack()
    {
        // Of the three pages only the first starts visible, and Previous starts hidden because
        // there is nothing before page one.
        Host.Start("Instructions");
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(InstructionsScene.Pages, page => page.activeSelf));
        Assert.False(InstructionsScene.Previous.gameObject.activeSelf);
        Host.Press(InstructionsScene.Next);
        Host.Press(InstructionsScene.Next);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(InstructionsScene.Pages, page => page.activeSelf));
        // On the last page Next hides, and stepping back to the middle page shows both arrows
        // again.
        Assert.False(InstructionsScene.Next.gameObject.activeSelf);
        Host.Press(InstructionsScene.Previous);
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(InstructionsScene.Pages, page => page.activeSelf));
        Assert.True(InstructionsScene.Next.gameObject.activeSelf && InstructionsScene.Previous.gameObject.activeSelf);

        // Skip goes to "Simulator", while main's simulator handler opens "Instructions"; this page
        // sits between them.
        Host.Press(InstructionsScene.Skip);
        Assert.Equal("Simulator", ActiveScene);
        // Skip has left the scene, so it is started again before Back is checked.
        Host.Start("Instructions");
        Host.Press(InstructionsScene.Back);
        Assert.Equal("main menu", ActiveScene);
    }
}

// The "Instructions" scene, built in code: three blank pages and the pager's four buttons.
using UnityEngine;
using UnityEngine.UI;

public static class InstructionsScene
{
    public static GameObject[] Pages;
    public static Button Next, Previous, Skip, Back;

    public static void Build()
    {
        GameObject holder = Host.Make("Images");
        Pages = new GameObject[3];
        for (int i = 0; i < Pages.Length; i++)
        {
            Pages[i] = Host.Make("Page " + (i + 1), holder.transform);
            // Each page fills the 800 by 600 screen above y = 60, clear of the buttons in the
            // strip from y 0 to 50.
            Pages[i].AddComponent<Image>().screenRect = new Rect(0, 60, 800, 540);
        }
        Previous = Host.MakeButton("Previous", null, new Rect(0, 0, 100, 50));
        Back = Host.MakeButton("Back", null, new Rect(200, 0, 100, 50));
        Skip = Host.MakeButton("Skip", null, new Rect(500, 0, 100, 50));
        Next = Host.MakeButton("Next", null, new Rect(700, 0, 100, 50));
        // The Instruction script gets the holder, not the Pages array, along with the four
        // buttons.
        Host.Make("Instruction").AddComponent<Instruction>().Set("imagesHolder", holder)
            .Set("btnNext", Next).Set("btnPrevious", Previous).Set("btnSkip", Skip).Set("btnBack", Back);
    }
}

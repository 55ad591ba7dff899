using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Instruction : MonoBehaviour
{
    private Image[] imageList;
    [SerializeField] private GameObject imagesHolder;
    [SerializeField] private Button btnNext, btnPrevious;
    [SerializeField] private Button btnSkip;
    [SerializeField] private Button btnBack;
    private int curIndex;
    // Start is called before the first frame update
    void Start()
    {
        imageList = imagesHolder.GetComponentsInChildren<Image>();
        // Assumes at least one child Image, otherwise imageList[0] throws.
        ResetImages(); // Immediately set first image as active, the others inactive
        btnNext.onClick.AddListener(ButtonNext);
        btnPrevious.onClick.AddListener(ButtonPrevious);
        btnSkip.onClick.AddListener(() =>
        {
            
            SceneManager.LoadScene("Simulator");
        });

        btnBack.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("main menu");
        });
    }

    /// <summary>
    /// Reset All images as inactive, Immediately set first image as active
    /// </summary>
    void ResetImages()
    {
        foreach (Image image in imageList)
        {
            image.gameObject.SetActive(false);
        }
        imageList[0].gameObject.SetActive(true);
    }

    void ButtonNext()
    {
        // Stops at the last page; the Update method hides the Next button there.
        if (imageList != null && imageList.Length > 0 && curIndex + 1 < imageList.Length)
        {
            // Hide the current Index
            imageList[curIndex].gameObject.SetActive(false);
            // Then raise the current index
            curIndex++;
            // Then show the next index
            imageList[curIndex].gameObject.SetActive(true);
        }
    }

    void ButtonPrevious()
    {
        if (imageList != null && imageList.Length > 0 && curIndex - 1 >= 0)
        {
            // Hide the current Index
            imageList[curIndex].gameObject.SetActive(false);
            // Then lower the current index
            curIndex--;
            // Then show the next index
            imageList[curIndex].gameObject.SetActive(true);
        }
    }



    // Update is called once per frame
    void Update()
    {
        // Button visibility is recomputed every frame from curIndex, e.g. with 5 pages Next is
        // hidden at index 4 and Previous at index 0.
        btnNext.gameObject.SetActive(curIndex < imageList.Length - 1);
        btnPrevious.gameObject.SetActive(curIndex > 0);
    }
}

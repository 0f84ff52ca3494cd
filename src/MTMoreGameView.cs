/*
 * Fills a promotion prefab with a cached GIF, texts and a link, and tracks the one live instance
 * through a static field. MTMoreGame reads that field to block a second view and to destroy the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;
using OldMoatGames;

public class MTMoreGameView : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while a view exists.
    /// </summary>
    public static MTMoreGameView LastMoreGameView = null;
    string mUrl = "";
    string mMoregameName = "";
    void Awake()
    {
        LastMoreGameView = this;
    }

    private void OnDestroy()
    {
        LastMoreGameView = null;
    }

    public void SetInformation(string gifPath, string name, string title,string buttonText, string url)
    {
        var ah = MTUtils.FindComponent<AnimatedGifPlayer>(gameObject, "GifPlay");
        ah.Path = GifPath.PersistentDataPath;
        // gifPath is the file path that MTMoreGame built under its cache folder.
        ah.FileName = gifPath;
        ah.AutoPlay = true;
        ah.Init();
        ah.GetComponent<RawImage>().color = Color.white;
        this.mUrl = url;

        var btn = MTUtils.FindComponent<Button>(gameObject, "Play");
        btn.onClick.AddListener(() =>
        {
            OnClick();
        });


        // Clicks on both the Play button and the root Button open the same URL, so the prefab root
        // needs a Button component.
        var  root_btn =  gameObject.GetComponent<Button>();
        root_btn.onClick.AddListener(() =>
        {
            OnClick();
        });


        var label = MTUtils.FindComponent<Text>(gameObject, "Name");
        label.text = name;

        label = MTUtils.FindComponent<Text>(gameObject, "Title");
        label.text = title;

        label = MTUtils.FindComponent<Text>(gameObject, "PlayText");
        label.text = buttonText;
        mMoregameName = name;
    }

    void OnClick()
    {
        Application.OpenURL(mUrl);
    }
}

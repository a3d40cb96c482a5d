using System;
using UnityEngine;

/// <summary>
/// A yes/no question; the scene's Yes and No buttons answer it, and its callback runs once.
/// </summary>
public class ConfirmationWindow : MonoBehaviour
{
    private static ConfirmationWindow _instance;

    public UILabel message;

    private Action<bool> callback;

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }

    public static void Create(string text, Action<bool> onAnswer)
    {
        _instance.message.text = text;
        _instance.callback = onAnswer;
        _instance.gameObject.SetActive(true);
    }

    public void Yes()
    {
        Answer(true);
    }

    public void No()
    {
        Answer(false);
    }

    void Answer(bool result)
    {
        gameObject.SetActive(false);
        Action<bool> answered = callback;
        callback = null;
        if (answered != null)
        {
            answered(result);
        }
    }
}

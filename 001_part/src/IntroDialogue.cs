/*
 * Types each sentence one character at a time, plays an end sound, waits autoNextDelay, and moves
 * to the next sentence. After the last one it loads a scene. Each typing coroutine starts the next
 * one through NextDialogue, so only one runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class IntroDialogue : MonoBehaviour
{
	GameState BeforeState;
    [Header("UI")]
    public TextMeshProUGUI dialogueText;

    [Header("Dialogue Settings")]
    [TextArea(2,5)]
    public string[] sentences;
    public float typingSpeed = 0.03f;
    public float autoNextDelay = 1.5f;

    [Header("Audio")]
    public AudioClip sentenceEndSound;

    private int index = 0;
    // 防止第一次自动触发两次
    private bool firstLoad = true;

    void Start()
    {
        StartCoroutine(TypeText(sentences[index]));
    }

    IEnumerator TypeText(string text)
    {

        dialogueText.text = "";

        foreach(char c in text)
        {
            dialogueText.text += c;
            // Timing is per character, so 40 characters at 0.03 s take about 1.2 s.
            yield return new WaitForSeconds(typingSpeed);
        }

        // ✅ 播放完一句的音效
        if (sentenceEndSound != null)
        {
            // A temporary object plays the clip and is destroyed after the clip's length.
            GameObject audioObj = new GameObject("SentenceSound");
            AudioSource audio = audioObj.AddComponent<AudioSource>();
            audio.clip = sentenceEndSound;
            audio.Play();
            Destroy(audioObj, sentenceEndSound.length);
        }

        if (firstLoad)
        {
            firstLoad = false;
        }

        // 自动进入下一句
        yield return new WaitForSeconds(autoNextDelay);
        NextDialogue();
    }

    void NextDialogue()
    {
        index++;

        // 如果对话还没播放完
        if(index < sentences.Length)
        {
            StartCoroutine(TypeText(sentences[index]));
        }
        else
        {
            // 所有对话播放完 → 进入游戏场景
            SceneManager.LoadScene(BeforeState.ToString());
        }
    }
}

/*
 * Types each sentence one letter at a time at typingSpeed seconds per character, plays a sound
 * when a sentence finishes, and advances on a mouse click. A click while typing stops the
 * coroutine and shows the whole sentence. The next click starts the following sentence, and after
 * the last sentence a scene is loaded.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;

public class IntroDialogue : MonoBehaviour
{
    [Header("UI")]
    public TextMeshProUGUI dialogueText;

    [Header("Dialogue Settings")]
    [TextArea(2, 5)]
    public string[] sentences;
    public float typingSpeed = 0.04f;
    public float autoNextDelay = 2f;

    private int index = 0;
    private bool isTyping = false;
    private AudioSource audioSource;
    [Header("Audio")]
    public AudioClip sentenceEndSound;
    private Coroutine typingCoroutine;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        dialogueText.text = "";
        typingCoroutine = StartCoroutine(TypeSentence());
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (isTyping)
            {
                // Skipping this way stops TypeSentence before its end, so the end sound does not
                // play for that sentence.
                StopCoroutine(typingCoroutine);
                dialogueText.text = sentences[index];
                isTyping = false;
            }
            else
            {
                NextSentence();
            }
        }
    }

    IEnumerator TypeSentence()
    {
        isTyping = true;
        dialogueText.text = "";

        // A sentence of n characters takes about n × typingSpeed seconds; for example, 50 × 0.04 =
        // 2 seconds.
        foreach (char c in sentences[index])
        {
            dialogueText.text += c;
            yield return new WaitForSeconds(typingSpeed);
        }

        isTyping = false;

        // Play the sound after the sentence completes typing
        PlaySentenceEndSound();
    }

    void NextSentence()
    {
        index++;

        if (index < sentences.Length)
        {
            typingCoroutine = StartCoroutine(TypeSentence());
        }
        else
        {
            EndDialogue();
        }
    }

    void EndDialogue()
    {
        // Scene 2 is the one MainMenu.Tutorial loads; from there the dialogue goes to scene 4, and
        // from any other scene to scene 1.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            SceneManager.LoadScene(4);
        }
        else
        {
            SceneManager.LoadScene(1);
        }
        
    }

    void PlaySentenceEndSound()
    {
        if (audioSource != null && sentenceEndSound != null)
        {
            audioSource.PlayOneShot(sentenceEndSound);
        }
    }
}

/*
 * Queues a dialogue's lines, each prefixed with the speaker name, and types the current line into
 * a TextMeshPro field one character per frame. Each DisplayNextSentence call advances one line,
 * and an empty queue ends the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    public TextMeshProUGUI dialogueText;
    Queue<string> sentences;

    // Use this for initialization
    void Start()
    {
        // The queue is created in Start, so StartDialogue needs Start to have run first.
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        Debug.Log("test");

		sentences.Clear();

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(dialogue.name + ": " + sentence);
        }

		DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
			EndDialogue();
            return;
        }

        string sentence = sentences.Dequeue();
		// Stopping the running coroutine keeps a half-typed line from mixing with the next one.
		StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence (string sentence)
    {
		dialogueText.text = "";
        // A 20-character line takes 20 frames to appear, since one character is added per frame.
        foreach (char letter in sentence.ToCharArray())
        {
			dialogueText.text += letter;
            yield return null;
        }
    }

	void EndDialogue()
    {

    }
}

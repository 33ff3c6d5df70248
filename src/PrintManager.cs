/*
 * Spawns short-lived floating text from the PrintedText prefab at a world position, setting its
 * speed, color and font size and scheduling its destruction. Print shows the text it is given, and
 * PrintPenalty shows red size-10 text offset from the given position. PrintConfig sets a
 * Configurator Id in place of text and controls the prefab's sound. The prefab therefore needs
 * PrintedText, TextMeshPro, Configurator and AudioSource components.
 */
using UnityEngine;

public class PrintManager : MonoBehaviour
{
    public static PrintManager Instance;

    public GameObject PrintedText;

    private void Awake()
    {
        Instance = this;
    }

    public void Print(string text, float speed, Vector3 pos, Color color, float destroyTime = 2f, int fontSize = 20, bool playSound = true)
    {
        GameObject printedText = Instantiate(PrintedText, pos, Quaternion.identity);
        printedText.GetComponent<PrintedText>().Speed = speed;
        printedText.GetComponent<TMPro.TextMeshPro>().text = text;
        printedText.GetComponent<TMPro.TextMeshPro>().color = color;
        printedText.GetComponent<TMPro.TextMeshPro>().fontSize = fontSize;
        Destroy(printedText, destroyTime);
    }

    public void PrintPenalty(string text, float speed, Vector3 pos)
    {
        // Example: a position of (0, 0, -7) spawns the text at (1.5, -1.5, -7).
        Vector3 newPos = new Vector3(pos.x + 1.5f, pos.y -1.5f, pos.z);
        GameObject printedText = Instantiate(PrintedText, newPos, Quaternion.identity);
        printedText.GetComponent<PrintedText>().Speed = speed;
        printedText.GetComponent<TMPro.TextMeshPro>().text = text;
        printedText.GetComponent<TMPro.TextMeshPro>().color = Color.red;
        printedText.GetComponent<TMPro.TextMeshPro>().fontSize = 10f;
        Destroy(printedText, 2f);
    }

    public void PrintConfig(int id, float speed, Vector3 pos, Color color, float destroyTime = 2f, int fontSize = 20, AudioClip clip=null)
    {
        GameObject printedText = Instantiate(PrintedText, pos, Quaternion.identity);
        printedText.GetComponent<Configurator>().Id = id;
        printedText.GetComponent<PrintedText>().Speed = speed;
        printedText.GetComponent<TMPro.TextMeshPro>().color = color;
        printedText.GetComponent<TMPro.TextMeshPro>().fontSize = fontSize;
        // Destroy is delayed by destroyTime, so the object is still alive for the audio calls that
        // follow.
        Destroy(printedText, destroyTime);
        if (clip == null)
        {
            // Without a clip, the prefab's own AudioSource is stopped.
            printedText.GetComponent<AudioSource>().Stop();
        }
        else
        {
            printedText.GetComponent<AudioSource>().clip = clip;
            printedText.GetComponent<AudioSource>().Play();
        }
    }
}

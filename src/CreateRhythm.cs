/*
 * Declares the abstract base for rhythm components: a MonoBehaviour implementing IRhythm whose
 * subclasses must supply the line, note, data and playback steps.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using Newtonsoft.Json;

public  abstract class CreateRhythm: MonoBehaviour , IRhythm
{
	public  abstract void DrawLine ();
	public  abstract void DrawNote ();
    public  abstract void GetRhythmData ();
    public  abstract void CreateRhythmNote ();
    public  abstract void PlayRhythmNotes ();

}

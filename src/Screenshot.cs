/*
 * Steps through a fixed list of avatar objects, showing each at the world origin for four seconds
 * and saving one screenshot per avatar to a folder on the D drive. Start finds all of them and
 * hides them. Update shows the current avatar, captures it once after two seconds, moves to the
 * next after four seconds, and deactivates its own GameObject after the last one.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

public class Screenshot : MonoBehaviour {
	private float time;
	private int count;
	private Vector3 v;
	private bool shot;
	private List<GameObject> kids = new List<GameObject>();
	
	void Start () {
		time = 0;
		count = 0;
		// Every name must match an active object at Start, because GameObject.Find skips inactive
		// ones and returns null, and the loop below calls SetActive on each entry.
		kids.Add (GameObject.Find ("achmed.avatar"));
		kids.Add (GameObject.Find ("ashley.avatar"));
		kids.Add (GameObject.Find ("dante.avatar"));
		kids.Add (GameObject.Find ("pablo.avatar"));
		kids.Add (GameObject.Find ("ricky.avatar"));
		kids.Add (GameObject.Find ("stephanie.avatar"));
		kids.Add (GameObject.Find ("luanne.avatar"));
		kids.Add (GameObject.Find ("sidney.avatar"));
		kids.Add (GameObject.Find ("tony.avatar"));
		kids.Add (GameObject.Find ("kimmy.avatar"));
		kids.Add (GameObject.Find ("cabrera.avatar"));
		kids.Add (GameObject.Find ("cano.avatar"));
		kids.Add (GameObject.Find ("goldschmidt.avatar"));
		kids.Add (GameObject.Find ("kershaw.avatar"));
		kids.Add (GameObject.Find ("mccutchen.avatar"));
		kids.Add (GameObject.Find ("ortiz.avatar"));
		kids.Add (GameObject.Find ("trout.avatar"));
		kids.Add (GameObject.Find ("wright.avatar"));
		kids.Add (GameObject.Find ("molina.avatar"));
		kids.Add (GameObject.Find ("darvish.avatar"));
		kids.Add (GameObject.Find ("jones.avatar"));
		kids.Add (GameObject.Find ("ellsbury.avatar"));
		kids.Add (GameObject.Find ("gomez.avatar"));
		kids.Add (GameObject.Find ("posey.avatar"));
		kids.Add (GameObject.Find ("ross.avatar"));
		kids.Add (GameObject.Find ("samardzija.avatar"));
		kids.Add (GameObject.Find ("stanton.avatar"));
		kids.Add (GameObject.Find ("utley.avatar"));
		foreach (GameObject go in kids)
		{
			go.SetActive (false);
		}
		v.Set (0,0,0);
		shot = false;
	}

	void Update()
	{
		kids[count].SetActive(true);
		kids[count].transform.position = v;
		time += Time.deltaTime;
		// The shot flag limits each avatar to one capture between two and four seconds.
		if (time >= 2 && !shot)
		{
			if (!Directory.Exists("d:/Screenshots"))
			{
				Directory.CreateDirectory("d:/Screenshots");
			}			
			// The file name is the object name before its first dot; for example, "trout.avatar"
			// gives "trout_thumbnail.png".
			Application.CaptureScreenshot("d:/Screenshots/" + kids[count].name.Split('.')[0] + "_thumbnail.png");
			shot = true;
		}

		if (time >= 4)
		{
			time = 0;
			kids[count].SetActive(false);
			++count;
			shot = false;
			// Deactivating the GameObject stops Update, so kids is never indexed at count equal to
			// its length.
			if (count >= kids.Count)
			{
				gameObject.SetActive(false);
			}
		}
	}
}

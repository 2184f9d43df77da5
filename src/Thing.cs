using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A falling piece that adds scoresAdded to the score once it drops below y = -6.2.
/// </summary>
public class Thing : MonoBehaviour
{
	public double scoresAdded = 1.0;

	private double tempScores = 1.0;

	private Drink drnk;

	private bool empty;

	private float timer;

	private float time = 3f;

	public void SetUpScores(double scores, bool isEmpty)
	{
		scoresAdded = scores;
		tempScores = scores;
		empty = isEmpty;
	}

	private void Start()
	{
		drnk = FindObjectOfType<Drink>();
	}

	/// <summary>
	/// Each piece adds its value once before DestroyStack removes it.
	/// </summary>
	private void FixedUpdate()
	{
		if (transform.position.y < -6.2f)
		{
			GlobalStats.Scores += scoresAdded;
			GameUI.Instance.DestroyStack(gameObject);
		}
	}

	/// <summary>
	/// After the drink becomes empty, the piece keeps its value for 3 seconds and then is worth 0;
	/// refilling restores the value given in SetUpScores.
	/// </summary>
	private void Update()
	{
		if (drnk.isEmpty && !empty)
		{
			timer = Time.time;
			empty = true;
		}
		else if (drnk.isEmpty && empty && Time.time > timer + time)
		{
			scoresAdded = 0.0;
		}
		else if (!drnk.isEmpty)
		{
			scoresAdded = tempScores;
			empty = false;
		}
	}
}

/*
 * Awards scoresAdded to GlobalStats.Scores once the object falls below y = -6.2, then hands the
 * object to GameUI to destroy.
 */
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;


public class Thing : MonoBehaviour
{
	public double scoresAdded = 1.0;

	private double fullScores = 1.0;

	private Drink drink;

	private bool empty;

	private float timer;

	private float time = 3f;

	public void SetUpScores(double scores, bool isEmpty)
	{
		scoresAdded = scores;
		fullScores = scores;
		empty = isEmpty;
	}

	private void Start()
	{
		drink = FindObjectOfType<Drink>();
	}

	private void FixedUpdate()
	{
		if (transform.position.y < -6.2f)
		{
			GlobalStats.Scores += scoresAdded;
			GameUI.Instance.DestroyStack(gameObject);
		}
	}

	private void Update()
	{
		// After the drink has been empty for more than time (3 s), the reward drops to 0; for
		// example, empty at t = 10 gives 0 from t > 13, and a refill restores fullScores.
		if (drink.isEmpty && !empty)
		{
			timer = Time.time;
			empty = true;
		}
		else if (drink.isEmpty && empty && Time.time > timer + time)
		{
			scoresAdded = 0.0;
		}
		else if (!drink.isEmpty)
		{
			scoresAdded = fullScores;
			empty = false;
		}
	}
}

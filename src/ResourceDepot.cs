using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceDepot : MonoBehaviour
{
    /// <summary>
    /// Cap on stored shots; accumulation stops once currShots reaches it.
    /// </summary>
    public int maxStockpile;

    /// <summary>
    /// Seconds per single shot, e.g. 3 with a cap of 5 takes 15 seconds to fill from empty.
    /// </summary>
    public int restockTime;

    [SerializeField] private TextMesh stockpileIndicator;

    int currShots;

    bool stockpiling;
    private void Start()
    {
        // on start accumulate stockpile ,but only the amount of shots it holds
        stockpiling = true;
        StartCoroutine("AccumulateOverTime");
    }

    private void Update()
    {
        //Update a indicator to show the player how many shots are left in the depot
        stockpileIndicator.text = currShots.ToString() + " / " + maxStockpile.ToString() + " Shots"; 
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Every stored shot is handed over; any amount above the tank's maximum is cut off by
            // TankBody.Update.
            other.GetComponent<TankBody>().NumSecondaryShots += currShots;

            currShots = 0;

            // The flag stops a second accumulation loop from starting while one is still running.
            if (!stockpiling)
            {
                stockpiling = true;
                Debug.Log("Starting to stockpile...");
                StartCoroutine("AccumulateOverTime");
            }
        }
    }

    private IEnumerator AccumulateOverTime()
    {
        // Incrament the shots over a specified amount of time
        while (currShots < maxStockpile)
        {
            yield return new WaitForSeconds(restockTime);

            currShots += 1;
        }
        // Yielding an assignment clears the flag and waits a frame; the clamp below then runs.
        yield return stockpiling = false;
        if(currShots > maxStockpile)
        {
            currShots = maxStockpile;
        }
        Debug.Log("FULL STOCKPILE");
    }
}

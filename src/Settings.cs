/*
 * Reads simulation settings from UI input fields, checks each against a fixed range, and derives a
 * wear-adjusted mean shown as text. setMean calls setCurrentSettings first, so the public fields
 * it reads are always refreshed from the inputs before use.
 */
using UnityEngine;
using AdysTech.InfluxDB.Client.Net;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.X509Certificates;
using System;

public class Settings : MonoBehaviour
{
	public InputField dataSetInput;
	public InputField cycleInput;
	public Text meanOutput;
	public InputField animationSpeedMultiplierInput;
	public InputField animationTimePerStepInput;
	public InputField errorMultiplierInput;
	private int _dataSet, _cycle, _animationSpeedMultiplier = 1;
	private float _mean, _animationTimePerStep = 1.0f;
	private int _errorMultiplier;
	public int dataSet, cycle, animationSpeedMultiplier = 1;
	public float animationTimePerStep = 1.0f;
	public int errorMultiplier;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each setting takes the field's text, or the matching private default if the text is empty. A
	/// value outside its range also falls back to that default. For example, dataSet "5" lies
	/// outside 0..3 and becomes _dataSet (0). Non-numeric text makes int.Parse or float.Parse throw
	/// before any field is assigned.
	/// </summary>
	public void setCurrentSettings()
	{
		int dataSetTmp = dataSetInput.text.Equals("") ? _dataSet : int.Parse(dataSetInput.text);
		int cycleTmp = cycleInput.text.Equals("") ? _cycle : int.Parse(cycleInput.text);
		int animationSpeedMultiplierTmp = animationSpeedMultiplierInput.text.Equals("") ? _animationSpeedMultiplier : int.Parse(animationSpeedMultiplierInput.text);
		float animationTimePerStepTmp = animationTimePerStepInput.text.Equals("") ? _animationTimePerStep : float.Parse(animationTimePerStepInput.text);
		int errorMultiplierTmp = errorMultiplierInput.text.Equals("") ? _errorMultiplier : int.Parse(errorMultiplierInput.text);
		dataSet = 0 <= dataSetTmp && dataSetTmp <= 3 ? dataSetTmp : _dataSet;
		cycle = -1 <= cycleTmp && cycleTmp <= 9999 ? cycleTmp : _cycle;
		animationSpeedMultiplier = 1 <= animationSpeedMultiplierTmp && animationSpeedMultiplierTmp <= 9 ? animationSpeedMultiplierTmp : _animationSpeedMultiplier;
		animationTimePerStep = 0.1f <= animationTimePerStepTmp && animationTimePerStepTmp <= 5.0f ? animationTimePerStepTmp : _animationTimePerStep;
		errorMultiplier = 0 <= errorMultiplierTmp && errorMultiplierTmp <= 1 ? errorMultiplierTmp : _errorMultiplier;
	}

	public void setMean()
	{
		setCurrentSettings();
		float wearFactor = 0.01f;
		int cyclesPerWearStep = 100;

		// Integer division drops partial steps: cycle 250 gives 2 wear steps. Cycle -1 gives 0, so
		// the loop below never runs.
		int wearSteps = cycle / cyclesPerWearStep;

		if (dataSet == 0 || dataSet == 2)
		{
			_mean = 0.05f;  // in [mm]
		}
		else
		{
			_mean = 0.25f;  // in [mm]
		}

		// This compounds 1% per step. For dataSet 1 and cycle 250, 0.25 × 1.01² = 0.255025,
		// displayed as "0.25503".
		for(int i=0; i<wearSteps; i++)
		{
			_mean *= (1.0f + wearFactor);
		}

		meanOutput.text = _mean.ToString("0.00000");
	}
}

/*
 * Plays the player fish's voice lines through Fabric. A dialog sequence posts its events one after
 * another, each once the one before has ended, and emits VOSequenceCompleteSignal on the frame
 * after the last has ended. A new sequence stops and replaces the running one, unless it is asked
 * to append (replaceCurrent false), as the cutscenes' AddVOToSequence handlers do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bombe;
using Fabric;

public class AudioManager : Singleton<AudioManager>
{
	public Signal VOSequenceCompleteSignal = new Signal();

	private Queue<string> _sequence = new Queue<string>();
	private string _currentEvent;
	private bool _isSequencePlaying;

	public void PlayDoryDialogSequence(string[] eventNames, bool replaceCurrent = true)
	{
		if (replaceCurrent)
		{
			StopSequence();
		}
		foreach (var eventName in eventNames)
		{
			_sequence.Enqueue(eventName);
		}
		if (!_isSequencePlaying)
		{
			_isSequencePlaying = true;
			if (_sequence.Count > 0)
			{
				PlayNext();
			}
		}
	}

	public void PlayDoryDialogSequence(string eventName, bool replaceCurrent = true)
	{
		PlayDoryDialogSequence(new string[] { eventName }, replaceCurrent);
	}

	public void PlayDoryDialog(string eventName)
	{
		EventManager.Instance.PostEvent(eventName);
	}

	public void PlayDoryDialog(string eventName, float delayInSeconds)
	{
		StartCoroutine(PlayDoryDialogAfter(eventName, delayInSeconds));
	}

	private IEnumerator PlayDoryDialogAfter(string eventName, float delayInSeconds)
	{
		yield return new WaitForSeconds(delayInSeconds);
		PlayDoryDialog(eventName);
	}

	private void Update()
	{
		if (!_isSequencePlaying || (_currentEvent != null && EventManager.Instance.IsEventActive(_currentEvent)))
		{
			return;
		}
		if (_sequence.Count > 0)
		{
			PlayNext();
		}
		else
		{
			_currentEvent = null;
			_isSequencePlaying = false;
			VOSequenceCompleteSignal.Emit();
		}
	}

	private void PlayNext()
	{
		_currentEvent = _sequence.Dequeue();
		if (!EventManager.Instance.PostEvent(_currentEvent))
		{
			Debug.LogWarning("AudioManager: could not play dialog " + _currentEvent);
			_currentEvent = null;
		}
	}

	private void StopSequence()
	{
		if (_currentEvent != null)
		{
			EventManager.Instance.PostEvent(_currentEvent, EventAction.StopSound);
		}
		_sequence.Clear();
		_currentEvent = null;
		_isSequencePlaying = false;
	}
}

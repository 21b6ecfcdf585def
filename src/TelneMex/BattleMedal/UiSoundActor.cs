/*
 * Pushes SelectedSound to SoundManager as a UiSoundFx event on each pointer click received through
 * Unity's EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{	
	/// <summary>
	/// Plays the Selected Sound when Clicked.
	/// </summary>
	public class UiSoundActor : Actor<SoundManager>, IPointerClickHandler
	{
		[Header("Which Sound?")]
		public UiSoundFxs SelectedSound;

		public void OnPointerClick(PointerEventData eventData)
		{
			Push(ManagerEvents.UiSoundFx, SelectedSound);
		}
	}
}

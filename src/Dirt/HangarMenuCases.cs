/*
 * Shows the loot cases in the hangar and runs the case-opening sequence. Awake creates one
 * inactive object per case record. Only the current case's object is active, and
 * currentCaseChanged fires when the current case changes. A paid or free open, or an ads open,
 * wraps the reward request in an async job. C_OpenCase then plays the configured effect actions in
 * order: close any case left open, prepare, wait for the reward, open and claim it when there is
 * one, then the opened and clear effects. _opening blocks a second open while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class HangarMenuCases : MonoBehaviour
	{
		//---------------------------------
		//	Meta
		//---------------------------------

		public static event System.Action currentCaseChanged;

		public static HangarMenuCases instance;
		
		public Transform casePosition;

		public CaseInfo defaultCase;

		public AppActionInfo prepareEffect;
		public AppActionInfo openEffect;
		public AppActionInfo claimAction;
		public AppActionInfo openedEffect;
		public AppActionInfo clearEffect;

		[NonSerialized]
		public bool openMultipleLastTime;

		bool _opening;
		/// <summary>
		/// True once a reward has arrived and until the closing effects have run; a new open that
		/// finds it set plays openedEffect first.
		/// </summary>
		bool _shouldClose;

		#region Current
		//---------------------------------
		//	Current
		//---------------------------------

		// Current case
		private CaseInfo _currentCase;
		public CaseInfo currentCase
		{
			get
			{
				return _currentCase;
			}
			set
			{
				ChangeCurrentCase( value );
			}
		}

		#endregion

		#region Awake
		//---------------------------------
		//	awake
		//---------------------------------

		// Хэш-таблица кейсов
		private Dictionary<CaseInfo, GameObject> _cases = new Dictionary<CaseInfo, GameObject>();

		void Awake()
		{
			HangarItemPoint[] hangarItemsPoints = GetComponentsInChildren<HangarItemPoint>();

			// Делаем хэштаблицу кейсов
			foreach( CaseInfo itemInfo in DB.GetItems<CaseInfo>() )
			{
				GameObject caseObject = itemInfo.InstantiatePrefab( casePosition );
				// Each case prefab is created once under casePosition and starts hidden;
				// ChangeCurrentCase shows or hides it.
				caseObject.ChangeActive( false );

				// Добавляем объект в хэш-таблицу.
				_cases.Add( itemInfo, caseObject );
			}

			// Goes through the setter so the default case is shown and the event fires; with a
			// null defaultCase the setter returns early and nothing fires.
			currentCase = defaultCase;
		}

		void OnEnable()
		{
			// Registered on enable and cleared on disable, unlike HangarMenu, which does this in
			// Awake and OnDestroy.
			this.CheckInstance( ref instance );
		}

		void OnDisable()
		{
			this.ClearInstance( ref instance );
		}
		#endregion

		#region Actions
		//---------------------------------
		//	actions
		//---------------------------------

		public void ChangeCurrentCase( CaseInfo item )
		{
			// Choosing the case that is already current is a no-op, so listeners hear only real
			// changes.
			if( _currentCase == item )
			{
				return;
			}

			if( _currentCase != null )
			{
				GetCase( _currentCase ).ChangeActive( false );
			}

			_currentCase = item;

			if( _currentCase != null )
			{
				GetCase( _currentCase ).ChangeActive( true );
			}

			currentCaseChanged.SafeInvoke();
		}


		public void OpenCase( CaseInfo item, bool free, bool multiple )
		{
			if( _opening == true )
			{
				Debug.LogWarning( "Already opening" );
				return;
			}

			GameCases cases = AppModules.GetInstance<GameCases>();

			// The free flag picks the free-case command instead of the buy command. The loading
			// screen is turned off, and the prepare effect plays while the request runs.
			var commandInfo = free == false ? cases.buyCaseCommand : cases.getFreeCaseCommand;
			var command = GameServer.instance.CreateCommand( commandInfo );
			{
				command.SetLoadingScreenFlag( false );
				command.data.Set( "item", item.name );
				command.data.Set( "multiple", multiple );
			}
			ProfileRewards rewards = AppModules.GetInstance<ProfileRewards>();
			// The job runs the server command and turns it into a RewardTarget through
			// CreateFreeRewardTarget; C_OpenCase starts it.
			var getRewardJob = new AsyncJobWrapper<Vellatix.Server.ServerCommand, RewardTarget>( new Vellatix.Server.ServerCommandJob( command ), rewards.CreateFreeRewardTarget );

			openMultipleLastTime = multiple;

			StartCoroutine( C_OpenCase( item, getRewardJob ) );
		}

		public void OpenAdsCase( CaseInfo item )
		{
			if( _opening == true )
			{
				Debug.LogWarning( "Already opening" );
				return;
			}

			Ads.GameAds gameAds = AppModules.GetInstance<Ads.GameAds>();
			ProfileRewards rewards = AppModules.GetInstance<ProfileRewards>();

			// The job shows the ad with the ad command. Its result comes from that command's
			// callback, or is null through the callback passed to ShowAds, which C_OpenCase treats
			// as no reward.
			var getRewardJob = new AsyncJobAction<RewardTarget>( cb =>
			{
				var command = GameServer.instance.CreateCommand( item.freeCaseAds.commandInfo );
				command.data.Set( "item", item.name );
				command.callback = () => cb( rewards.CreateFreeRewardTarget( command ) );

				gameAds.ShowAds( item.freeCaseAds, command, () => cb( null ) );
			} );

			openMultipleLastTime = false;

			StartCoroutine( C_OpenCase( item, getRewardJob ) );
		}

		// Открываем кейс
		private IEnumerator C_OpenCase( CaseInfo item, AsyncJob<RewardTarget> getRewardJob )
		{
			_opening = true;

			// Started before any effect, so the request overlaps the closing and prepare effects.
			getRewardJob.Start();

			if( _shouldClose == true )
			{
				yield return StartCoroutine( C_WaitAction( openedEffect, item ) );

				_shouldClose = false;
			}

			yield return StartCoroutine( C_WaitAction( prepareEffect, item ) );

			// Waits for the reward job to finish before deciding which effects follow.
			yield return getRewardJob.AsYieldInstruction( false );

			// The case now counts as open until the closing effects below finish.
			_shouldClose = true;
			_opening = false;

			var rewardTarget = getRewardJob.result;
					
			if( rewardTarget != null && rewardTarget.slots.Any() == true )
			{
				// Нужно анимировать только в том случае,
				// если приходит награда за кейс
				_opening = true;

				yield return StartCoroutine( C_WaitAction( openEffect, item ) );

				_opening = false;

				yield return StartCoroutine( C_WaitAction( claimAction, rewardTarget ) );
			}
			
			// If another open began during the claim action, it now holds _opening. Because
			// _shouldClose is still true, that open plays openedEffect itself, and this one skips
			// the closing effects.
			if( _opening == false )
			{
				yield return StartCoroutine( C_WaitAction( openedEffect, item ) );

				yield return StartCoroutine( C_WaitAction( clearEffect, item ) );

				_shouldClose = false;
			}
		}

		private IEnumerator C_WaitAction( AppActionInfo actionInfo, params object[] args )
		{
			if( actionInfo != null )
			{
				AppActionRoot action = AppModules.GetInstance<AppActions>().GetAction( actionInfo );
				// Waits until the action's executed flag clears. A null actionInfo is skipped, so
				// an unset effect just doesn't play.
				action.StartAction( false, args );

				while( action.executed == true )
				{
					yield return 0;
				}
			}
		}

		public GameObject GetCase( CaseInfo item )
		{
			return _cases.GetValue( item );
		}
		#endregion
	}
}

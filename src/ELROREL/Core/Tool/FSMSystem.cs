/*
 * State machine that keeps the states it was given by ID, plus a global and a current state.
 * Update runs the global state, then the current one. A transition is resolved first through the
 * current state's table and then through the registered states; a miss at either step does
 * nothing.
 */
using System.Collections.Generic;

namespace ELROREL.Core.Tool
{
	/// <summary>
	/// 有限状态机：全局状态与当前状态
	/// </summary>
	public class FSMSystem<TState, TTransition, TStateID> where TState : FSMState<TTransition, TStateID>
	{
		private Dictionary<TStateID, TState> _states = new Dictionary<TStateID, TState>();

		private TState _globalState;
		private TState _currentState;

		/// <summary>
		/// 全局状态，赋值时退出旧状态并进入新状态
		/// </summary>
		public TState globalState
		{
			get { return this._globalState; }
			set { this.switchState(ref this._globalState, value); }
		}

		/// <summary>
		/// 当前状态，赋值时退出旧状态并进入新状态
		/// </summary>
		public TState currentState
		{
			get { return this._currentState; }
			set { this.switchState(ref this._currentState, value); }
		}

		public void AddState(TState state)
		{
			// ID is read at add time, so it must already be set; adding a second state with the
			// same ID replaces the first.
			this._states[state.ID] = state;
		}

		/// <summary>
		/// 按当前状态的转换表切换；当前状态没有该转换时忽略
		/// </summary>
		public void PerformTransition(TTransition trans)
		{
			TStateID id;
			if (this._currentState != null && this._currentState.GetOutputState(trans, out id))
			{
				this.ChangeCurrentState(id);
			}
		}

		/// <summary>
		/// 直接切换到已添加的状态；未添加的ID忽略
		/// </summary>
		public void ChangeCurrentState(TStateID id)
		{
			TState state;
			if (this._states.TryGetValue(id, out state))
			{
				// No comparison with the current state: changing to the state already current
				// exits and re-enters it.
				this.currentState = state;
			}
		}

		public void Update(float deltaTime)
		{
			if (this._globalState != null)
			{
				this._globalState.Execute(deltaTime);
			}
			if (this._currentState != null)
			{
				this._currentState.Execute(deltaTime);
			}
		}

		private void switchState(ref TState field, TState state)
		{
			// 先退出旧状态，再进入新状态
			if (field != null)
			{
				field.Exit();
			}
			// The old state exits while it is still current, and the field points to the new state
			// before its Enter runs.
			field = state;
			if (state != null)
			{
				state.Enter();
			}
		}
	}
}

/*
 * Base for states. Each state holds its own table from transition to target state ID, which the
 * machine queries on the current state. A subclass must set id before the state is added, because
 * FSMSystem keys states by ID.
 */
using System.Collections.Generic;

namespace ELROREL.Core.Tool
{
	/// <summary>
	/// 状态基类，保存转换到目标状态的映射
	/// </summary>
	public abstract class FSMState<TTransition, TStateID>
	{
		/// <summary>
		/// 状态ID，由子类设置
		/// </summary>
		protected TStateID id;
		public TStateID ID { get { return this.id; } }

		protected Dictionary<TTransition, TStateID> map = new Dictionary<TTransition, TStateID>();

		/// <summary>
		/// 添加转换，同一转换再次添加时覆盖
		/// </summary>
		public void AddTransition(TTransition trans, TStateID id)
		{
			this.map[trans] = id;
		}

		/// <summary>
		/// 取得转换的目标状态，没有该转换时返回false
		/// </summary>
		public bool GetOutputState(TTransition trans, out TStateID id)
		{
			// On a missing transition id is left at its default and false is returned.
			return this.map.TryGetValue(trans, out id);
		}

		public abstract void Enter();
		public abstract void Execute(float deltaTime);
		public abstract void Exit();
		public abstract bool MessageHandler(FSMMessage message);
	}
}

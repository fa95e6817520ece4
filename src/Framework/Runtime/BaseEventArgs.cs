/*
 * Event base that pairs EventArgs with IReference, so every event has an integer Id and a Clear
 * for pooled reuse.
 */
using System;

namespace Framework.Runtime
{
	/// <summary>
	/// 事件基类
	/// </summary>
	public abstract class BaseEventArgs : EventArgs,IReference
	{
		public abstract int Id { get; }
		public abstract void Clear();
	}
}

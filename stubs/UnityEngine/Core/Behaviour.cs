// Stand-in for the Unity engine's Behaviour (stubs/UnityEngine): the enable and activation life cycle.
using System;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool Enabled = true;
		internal bool Awoken;
		internal bool Started;
		internal bool Live;

		public bool enabled
		{
			get { return Enabled; }
			set
			{
				if (Enabled == value)
				{
					return;
				}
				Enabled = value;
				if (Owner == null || !Owner.activeInHierarchy)
				{
					return;
				}
				if (value)
				{
					GoLive();
				}
				else
				{
					GoDead();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return Live; }
		}

		internal void OnHierarchyActivated()
		{
			if (!Awoken)
			{
				Awoken = true;
				SceneReferences.Fill(this);
				MessageCache.Invoke(this, "Awake");
				if (IsDestroyed || Owner == null || !Owner.activeInHierarchy)
				{
					return;
				}
			}
			if (Enabled)
			{
				GoLive();
			}
		}

		internal void OnHierarchyDeactivated()
		{
			if (Live)
			{
				GoDead();
			}
			if (this is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
			}
		}

		void GoLive()
		{
			if (Live)
			{
				return;
			}
			Live = true;
			MessageCache.Invoke(this, "OnEnable");
		}

		void GoDead()
		{
			if (!Live)
			{
				return;
			}
			Live = false;
			MessageCache.Invoke(this, "OnDisable");
		}

		internal void CallOnDestroy()
		{
			if (Awoken)
			{
				MessageCache.Invoke(this, "OnDestroy");
			}
		}
	}
}

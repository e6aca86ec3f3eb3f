/*
 * Keeps one queue of idle EffectObject instances per prefab name and reuses them before
 * instantiating new ones. GetEffectObject takes a queued instance or clones the prefab with the
 * matching name, then resets it at the requested pose. Objects come back through
 * ReturnEffectObject, which disables them and enqueues them under their own object name. That name
 * is set to the prefab name at creation, which ties returned objects to the right queue.
 * PreInstantiate fills the queues ahead of use, and Clear destroys the idle instances and drops
 * every queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Game.Scripts.GameLogic.Effect
{
	[System.Serializable]
	public class EffectObjectPrefab
	{
		public GameObject prefab;
		public int preNumber;
	}

	[AddComponentMenu("Game/GameLogic/Effect/EffectObjectPool")]
	public class EffectObjectPool : MonoBehaviour
	{
		private static EffectObjectPool _Instance;
		private Dictionary<string, Queue<EffectObject>> _pools = new Dictionary<string, Queue<EffectObject>>();
	
		public EffectObjectPrefab[] prefabs;

		public static EffectObjectPool Instance
		{
			get
			{
				return _Instance;
			}
		}

		private void Awake()
		{
			// The last pool to run Awake becomes the global instance that EffectObject uses to
			// return itself.
			_Instance = this;
			DontDestroyOnLoad(gameObject);
		}

        public EffectObject GetEffectObject(string name, Vector3 position, Quaternion rotation)
        {
            EffectObject effectObject = null;
            createNewPool(name);
            if (_pools[name].Count > 0)
            {
                effectObject = _pools[name].Dequeue();
            }
            else
            {
                effectObject = createNewEffectObject(name);
            }

            effectObject.ResetEffectObject(position, rotation);
            return effectObject;
        }

		public void ReturnEffectObject(EffectObject item)
		{
			createNewPool(item.name);
			item.DisposeEffectObject();
			_pools[item.name].Enqueue(item);
		}

		public void PreInstantiate()
		{
			EffectObjectPrefab item = null;
			for (var i = 0; i < prefabs.Length; i++)
			{
				item = prefabs[i];
				for (var j = 0; j < item.preNumber; j++)
				{
					// Each pre-made object goes through ReturnEffectObject, so it starts disabled
					// and queued just like a used one.
					ReturnEffectObject(createNewEffectObject(item.prefab));
				}
			}
		}

		public void Clear()
		{
			// Only queued, idle objects are destroyed here, while objects currently handed out are
			// left in the scene.
			foreach (string key in _pools.Keys)
			{
				foreach (EffectObject g in _pools[key])
				{
					if (g != null)
					{
						Destroy(g.myGameObject);
					}
				}
			}
			
			_pools.Clear();
		}

		private GameObject getPrefab(string name)
		{
			for(var i=0;i<prefabs.Length;i++)
			{
				if(prefabs[i].prefab.name.Equals(name))
				{
					return prefabs[i].prefab;
				}
			}
			return null;
		}

		private void createNewPool(string name)
		{
			if(!_pools.ContainsKey(name))
			{
				_pools.Add(name, new Queue<EffectObject>());
			}
		}

		private EffectObject createNewEffectObject(GameObject prefab)
		{
			var result = Instantiate(prefab).GetComponent<EffectObject>();
			result.name = prefab.name;
			return result;
		}

        private EffectObject createNewEffectObject(string name)
        {
            return createNewEffectObject(getPrefab(name));
        }
    }
}

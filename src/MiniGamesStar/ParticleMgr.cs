/*
 * Plays a burst particle effect for a star colour at a position and recycles it through a
 * per-colour pool. Init maps each of five star types to a prefab taken from GameMgrStar.Instance,
 * so that instance must exist first. AddParticle takes a pooled or newly instantiated effect,
 * plays it, and a DOTween sequence returns it to the pool after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace MiniGamesStar
{
    public class ParticleMgr
    {
        public static ParticleMgr Instance { get; set; }
        private GameObject _particlePreb;

        private Dictionary<E_StarType, Queue<GameObject>> _dicPools = new Dictionary<E_StarType, Queue<GameObject>>(5);
        private Dictionary<E_StarType, GameObject> _dicPrefab = new Dictionary<E_StarType, GameObject>(5);


        public void Init()
        {
            Instance = this;
            // Dictionary.Add throws on a duplicate key, so Init can run only once per instance.
            _dicPrefab.Add(E_StarType.Blue, GameMgrStar.Instance.ParticleBlueBlockItem);
            _dicPrefab.Add(E_StarType.Green, GameMgrStar.Instance.ParticleGreenBlockItem);
            _dicPrefab.Add(E_StarType.Purple, GameMgrStar.Instance.ParticlePurpleBlockItem);
            _dicPrefab.Add(E_StarType.Red, GameMgrStar.Instance.ParticleRedBlockItem);
            _dicPrefab.Add(E_StarType.Yellow, GameMgrStar.Instance.ParticleYellowBlockItem);
        }
        public void AddParticle(Vector2 pos, E_StarType type)
        {
            GameObject obj = GetObjByType(type);
            obj.transform.position = pos;
            obj.gameObject.SetActive(true);
            obj.GetComponent<ParticleSystem>().Play();
            // The effect is deactivated and pooled after one second whatever the particle system's
            // own duration is.
            DOTween.Sequence().AppendInterval(1f).AppendCallback(() => ReturnObj(obj, type));
        }

        private GameObject GetObjByType(E_StarType type)
        {
            GameObject obj = null;
            Queue<GameObject> pool = null;
            // Pools are created on first use for each type.
            if (!_dicPools.TryGetValue(type, out pool))
            {
                pool = new Queue<GameObject>(50);
                _dicPools.Add(type, pool);
            }

            if (pool.Count > 0)
            {
                obj = pool.Dequeue();
            }
            else
            {
                // Throws KeyNotFoundException for any type not registered in Init.
                obj = GameObject.Instantiate(_dicPrefab[type]);
            }

            return obj;
        }

        private void ReturnObj(GameObject obj, E_StarType type)
        {
            Queue<GameObject> pool = null;
            if (!_dicPools.TryGetValue(type, out pool))
            {
                pool = new Queue<GameObject>(50);
                _dicPools.Add(type, pool);
            }
            obj.SetActive(false);
            pool.Enqueue(obj);
        }
    }
}

/*
 * Plays particle or prefab effects for battle and UI scenes, recycling battle instances through a
 * static name-keyed pool. Battle effects come from prefabs cached by PreLoadEffect; if no cached
 * prefab or pooled instance exists, the asset is loaded through AssetInfoMgr and
 * LoadNoEffectCallBack instantiates it. Every played battle effect gets an EffectInfo with start,
 * end and destroy times, and Update must be called each frame to activate, pool, destroy and
 * unload effects as those times pass. UI effects are always loaded fresh and tracked in a separate
 * list with their own delay, queuing and mutual-exclusion rules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectMgr
{
	/// <summary>
	/// Grace period in seconds between an effect's end and its destruction; the play methods add
	/// the same value as a literal 10f rather than reading this constant.
	/// </summary>
	public const float dealyRemove = 10f;

	/// <summary>
	/// Records for battle effects. Update walks this list to pool instances after _endTime and
	/// destroy them after _destorytime.
	/// </summary>
	public List<EffectInfo> effectInfoList;

	/// <summary>
	/// Records for UI effects. Entries are created inactive and Update turns them on at _startTime
	/// and destroys them after _endTime.
	/// </summary>
	public List<EffectInfo> UIeffectInfoList;

	public EffectPlayFinishCallBack _LoadResourceCallBack;

	/// <summary>
	/// Instances waiting for reuse, keyed by GameObject name. Unity names clones
	/// "&lt;prefab&gt;(Clone)", so that is the key both ReturnEffect writes and GetEffect reads. It
	/// is static, so every EffectMgr shares it.
	/// </summary>
	private static Dictionary<string, List<GameObject>> pool;

	private static EffectMgr _instance;

	/// <summary>
	/// Prefabs from PreLoadEffect, keyed by the loaded asset's name. GetEffectObj looks them up by
	/// the effect name passed to the play methods, so the two names must match for the cache to be
	/// found.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> effectPreLoadDic;

	private Dictionary<string, UnityEngine.Object> effectPreObjLoadDic;

	private int index;


	public EffectMgr()
	{
		this.effectPreLoadDic = new Dictionary<string, UnityEngine.Object>();
		this.effectPreObjLoadDic = new Dictionary<string, UnityEngine.Object>();
		this.effectInfoList = new List<EffectInfo>();
		this.UIeffectInfoList = new List<EffectInfo>();
	}

	/// <summary>
	/// Builds the shared instance and the pool once per domain, so Instance() normally returns this
	/// object without taking its lazy branch.
	/// </summary>
	static EffectMgr()
	{
		EffectMgr._instance = new EffectMgr();
		EffectMgr.pool = new Dictionary<string, List<GameObject>>();
	}

	/// <summary>
	/// Returns a pooled instance if one exists, otherwise a fresh clone of a preloaded prefab,
	/// otherwise null. A null result is what makes the play methods fall back to an asynchronous
	/// load.
	/// </summary>
	public GameObject GetEffect(string effectName)
	{
		// Unity appends "(Clone)" to instantiated objects, so for an effect "Hit" the pooled
		// instances are stored under "Hit(Clone)".
		string key = effectName + "(Clone)";
		GameObject result = null;
		if (EffectMgr.pool == null)
		{
			EffectMgr.pool = new Dictionary<string, List<GameObject>>();
		}
		if (EffectMgr.pool.ContainsKey(key) && EffectMgr.pool[key].Count > 0)
		{
			result = EffectMgr.pool[key][0];
			EffectMgr.pool[key].Remove(EffectMgr.pool[key][0]);
			// The reused object may still belong to an older record waiting out its grace period.
			// Clearing that reference stops Update from later destroying an instance that is now
			// playing again; Update then drops the orphaned record.
			for (int i = 0; i < this.effectInfoList.Count; i++)
			{
				if (this.effectInfoList[i]._effectObj == result)
				{
					this.effectInfoList[i]._effectObj = null;
				}
			}
			return result;
		}
		GameObject effectObj = this.GetEffectObj(effectName);
		if (null != effectObj)
		{
			result = UnityEngine.Object.Instantiate<GameObject>(effectObj);
		}
		return result;
	}

	/// <summary>
	/// Takes a specific object out of its pool list so it cannot be handed out by GetEffect after
	/// it has been destroyed.
	/// </summary>
	public void removeEffect(GameObject o)
	{
		if (EffectMgr.pool == null)
		{
			EffectMgr.pool = new Dictionary<string, List<GameObject>>();
		}
		string key = o.name;
		if (EffectMgr.pool.ContainsKey(key) && EffectMgr.pool[key].Count > 0)
		{
			for (int i = 0; i < EffectMgr.pool[key].Count; i++)
			{
				if (EffectMgr.pool[key][i] == o)
				{
					EffectMgr.pool[key].Remove(EffectMgr.pool[key][i]);
				}
			}
		}
	}

	/// <summary>
	/// Parks an instance in the pool under its current name and hides it. While the pool is null
	/// (after UnAllLoadBattleRes, until GetEffect or removeEffect recreate it) the object is left
	/// untouched.
	/// </summary>
	public void ReturnEffect(GameObject o)
	{
		if (null == o)
		{
			return;
		}
		string name = o.name;
		if (EffectMgr.pool == null)
		{
			return;
		}
		if (EffectMgr.pool.ContainsKey(name))
		{
			EffectMgr.pool[name].Add(o);
		}
		else
		{
			EffectMgr.pool[name] = new List<GameObject>();
			EffectMgr.pool[name].Add(o);
		}
		o.SetActive(false);
	}

	/// <summary>
	/// Destroys the tracked instance that matches _obj and drops its record.
	/// </summary>
	public void OnDestoryBattleEffect(GameObject _obj)
	{
		for (int i = 0; i < this.effectInfoList.Count; i++)
		{
			if (_obj == this.effectInfoList[i]._effectObj)
			{
				UnityEngine.Object.Destroy(this.effectInfoList[i]._effectObj);
				this.effectInfoList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Plays an effect at a world position for `time` seconds. With a ready instance the record is
	/// created immediately; otherwise the asset is requested and LoadNoEffectCallBack creates the
	/// record when it arrives. That request's ParamData carries only the name, time and position.
	/// </summary>
	public void PlayBattleEffect(string effectName, Vector3 vector, float time, EffectPlayFinishCallBack EffectPlayFinishCallBack = null, ParamData _paramData = null)
	{
		GameObject effect = this.GetEffect(effectName);
		if (null != effect)
		{
			effect.transform.position = vector;
			EffectInfo effectInfo = new EffectInfo();
			effectInfo.effectName = effectName;
			effectInfo._effectObj = effect;
			effectInfo._startTime = Time.realtimeSinceStartup;
			// Example: time = 2 at realtimeSinceStartup 100 gives end 102 and destroy time 112.
			// Between 102 and 112 Update returns the instance to the pool, and after 112 it is
			// destroyed.
			effectInfo._endTime = Time.realtimeSinceStartup + time;
			effectInfo._destorytime = effectInfo._endTime + 10f;
			// ispro marks records that came from the preloaded cache. Update uses it to decide
			// when the prefab is dropped from effectPreLoadDic.
			effectInfo.ispro = true;
			effect.SetActive(true);
			if (EffectPlayFinishCallBack != null)
			{
				effectInfo.EffectPlayFinish = EffectPlayFinishCallBack;
				if (_paramData != null)
				{
					effectInfo.param = _paramData;
				}
			}
			this.effectInfoList.Add(effectInfo);
		}
		else
		{
			ParamData param = new ParamData(effectName, time, vector, null);
			AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadNoEffectCallBack), param);
		}
	}

	/// <summary>
	/// Same as the position overload, but the effect is parented to the emitter with zeroed local
	/// position and rotation, so it follows that transform.
	/// </summary>
	public void PlayBattleEffect(string effectName, Transform emitter, float time, EffectPlayFinishCallBack EffectPlayFinishCallBack = null, ParamData _paramData = null)
	{
		GameObject effect = this.GetEffect(effectName);
		if (null != effect)
		{
			effect.transform.parent = emitter.transform;
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localEulerAngles = Vector3.zero;
			EffectInfo effectInfo = new EffectInfo();
			effectInfo.effectName = effectName;
			effectInfo._effectObj = effect;
			effectInfo._startTime = Time.realtimeSinceStartup;
			effectInfo._endTime = Time.realtimeSinceStartup + time;
			effectInfo._destorytime = effectInfo._endTime + 10f;
			if (EffectPlayFinishCallBack != null)
			{
				effectInfo.EffectPlayFinish = EffectPlayFinishCallBack;
				if (_paramData != null)
				{
					effectInfo.param = _paramData;
				}
			}
			effect.SetActive(true);
			this.effectInfoList.Add(effectInfo);
		}
		else
		{
			ParamData param = new ParamData(effectName, time, emitter, null);
			AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadNoEffectCallBack), param);
		}
	}

	/// <summary>
	/// Attaches the effect to an emitter and hands the instance to _callBack. This happens at once
	/// when an instance is ready, or later from LoadNoEffectCallBack when the asset has to be
	/// loaded.
	/// </summary>
	public void PlayBattleEffectReturn(string effectName, Transform emitter, float time, EffectLoadFinishCallBack _callBack, EffectPlayFinishCallBack EffectPlayFinishCallBack = null, ParamData _paramData = null)
	{
		GameObject effect = this.GetEffect(effectName);
		if (null != effect)
		{
			effect.transform.parent = emitter.transform;
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localEulerAngles = Vector3.zero;
			EffectInfo effectInfo = new EffectInfo();
			effectInfo.effectName = effectName;
			effectInfo._effectObj = effect;
			effectInfo._startTime = Time.realtimeSinceStartup;
			effectInfo._endTime = Time.realtimeSinceStartup + time;
			effectInfo._destorytime = effectInfo._endTime + 10f;
			if (EffectPlayFinishCallBack != null)
			{
				effectInfo.EffectPlayFinish = EffectPlayFinishCallBack;
				if (_paramData != null)
				{
					effectInfo.param = _paramData;
				}
			}
			effect.SetActive(true);
			this.effectInfoList.Add(effectInfo);
			_callBack(effect);
		}
		else
		{
			ParamData param = new ParamData(effectName, time, emitter, _callBack);
			AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadNoEffectCallBack), param);
		}
	}

	/// <summary>
	/// World-position variant of PlayBattleEffectReturn. _callBack runs immediately or after the
	/// asynchronous load, as in the Transform overload.
	/// </summary>
	public void PlayBattleEffectReturn(string effectName, Vector3 v, float time, EffectLoadFinishCallBack _callBack, EffectPlayFinishCallBack EffectPlayFinishCallBack = null, ParamData _paramData = null)
	{
		GameObject effect = this.GetEffect(effectName);
		if (null != effect)
		{
			effect.transform.transform.position = v;
			EffectInfo effectInfo = new EffectInfo();
			effectInfo.effectName = effectName;
			effectInfo._effectObj = effect;
			effectInfo._startTime = Time.realtimeSinceStartup;
			effectInfo._endTime = Time.realtimeSinceStartup + time;
			effectInfo._destorytime = effectInfo._endTime + 10f;
			if (EffectPlayFinishCallBack != null)
			{
				effectInfo.EffectPlayFinish = EffectPlayFinishCallBack;
				if (_paramData != null)
				{
					effectInfo.param = _paramData;
				}
			}
			effect.SetActive(true);
			this.effectInfoList.Add(effectInfo);
			_callBack(effect);
		}
		else
		{
			ParamData param = new ParamData(effectName, time, v, _callBack);
			AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadNoEffectCallBack), param);
		}
		ClientLog.Instance.Log(string.Format("{0} is null", effectName));
	}

	/// <summary>
	/// Plays with no duration, so no end or destroy time is set on the record. Update's handling of
	/// such a record therefore depends on the defaults in EffectInfo.
	/// </summary>
	public void PlayBattleEffectReturn(string effectName, Vector3 vector, EffectLoadFinishCallBack _callBack)
	{
		GameObject effect = this.GetEffect(effectName);
		if (null != effect)
		{
			effect.transform.position = vector;
			EffectInfo effectInfo = new EffectInfo();
			effectInfo.effectName = effectName;
			effectInfo._effectObj = effect;
			effectInfo._startTime = Time.realtimeSinceStartup;
			effect.SetActive(true);
			this.effectInfoList.Add(effectInfo);
			_callBack(effect);
		}
		else
		{
			// A duration of 0 tells LoadNoEffectCallBack to skip setting end and destroy times.
			ParamData param = new ParamData(effectName, 0f, vector, _callBack);
			AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadNoEffectCallBack), param);
		}
	}

	/// <summary>
	/// Emitter-parented version of the untimed PlayBattleEffectReturn.
	/// </summary>
	public void PlayBattleEffectReturn(string effectName, Transform emitter, EffectLoadFinishCallBack _callBack)
	{
		GameObject effect = this.GetEffect(effectName);
		if (null != effect)
		{
			effect.transform.transform.parent = emitter;
			effect.transform.transform.localPosition = Vector3.zero;
			Debug.Log(effect.transform.localPosition);
			effect.transform.localEulerAngles = Vector3.zero;
			EffectInfo effectInfo = new EffectInfo();
			effectInfo.effectName = effectName;
			effectInfo._effectObj = effect;
			effectInfo._startTime = Time.realtimeSinceStartup;
			effect.SetActive(true);
			this.effectInfoList.Add(effectInfo);
			_callBack(effect);
		}
		else
		{
			ParamData param = new ParamData(effectName, 0f, emitter, _callBack);
			AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadNoEffectCallBack), param);
		}
	}

	/// <summary>
	/// Completes a battle play request after AssetInfoMgr finishes loading. A null _t means the
	/// request used a world position; otherwise the instance is attached to that transform.
	/// </summary>
	private void LoadNoEffectCallBack(UnityEngine.Object asset, ParamData param)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
		if (null == param._t)
		{
			gameObject.transform.position = param.v;
		}
		else
		{
			gameObject.transform.parent = param._t;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
		}
		EffectInfo effectInfo = new EffectInfo();
		effectInfo.effectName = param.szParam;
		effectInfo._effectObj = gameObject;
		effectInfo._startTime = Time.realtimeSinceStartup;
		// A zero duration leaves the times unset, matching the untimed PlayBattleEffectReturn
		// overloads.
		if (param.fParam != 0f)
		{
			effectInfo._endTime = Time.realtimeSinceStartup + param.fParam;
			effectInfo._destorytime = effectInfo._endTime + 10f;
		}
		// Marks the record as a loaded asset rather than a cached prefab, so Update unloads the
		// bundle by name once the record passes its destroy time.
		effectInfo.ispro = false;
		gameObject.SetActive(true);
		this.effectInfoList.Add(effectInfo);
		if (param.effectLoadFinishCallBack != null)
		{
			param.effectLoadFinishCallBack(gameObject);
		}
	}

	/// <summary>
	/// Lazy accessor; the static constructor has normally created the instance already.
	/// </summary>
	public static EffectMgr Instance()
	{
		if (EffectMgr._instance == null)
		{
			EffectMgr._instance = new EffectMgr();
		}
		return EffectMgr._instance;
	}

	/// <summary>
	/// Looks the id up in the effect table and starts an asynchronous load of its resource unless
	/// that name is already cached. Nothing is cached until LoadEffectCallBack runs, so a play call
	/// made before then takes the load-on-demand path.
	/// </summary>
	public void PreLoadEffect(int effectId)
	{
		if (this.effectPreLoadDic == null)
		{
			this.effectPreLoadDic = new Dictionary<string, UnityEngine.Object>();
		}
		EffectData item = SingletonTable<EffectDataManager>.Instance.GetItem(effectId);
		if (item != null)
		{
			if (!this.effectPreLoadDic.ContainsKey(item.ResourceName))
			{
				AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, item.ResourceName, new LoadAssetCallBack(this.LoadEffectCallBack), null);
			}
		}
		else
		{
			ClientLog.Instance.Log("特效ID在特效表中找不到");
		}
	}

	/// <summary>
	/// Stores the loaded prefab under its asset name. If UnAllLoadBattleRes has nulled the
	/// dictionary in the meantime, the asset is not stored.
	/// </summary>
	private void LoadEffectCallBack(UnityEngine.Object asset, ParamData param)
	{
		if (this.effectPreLoadDic == null)
		{
			return;
		}
		if (!this.effectPreLoadDic.ContainsKey(asset.name))
		{
			this.effectPreLoadDic.Add(asset.name, asset);
		}
	}

	/// <summary>
	/// Returns the cached prefab for an effect name, or null if it was never preloaded or has been
	/// unloaded.
	/// </summary>
	private GameObject GetEffectObj(string effectName)
	{
		if (this.effectPreLoadDic == null)
		{
			this.effectPreLoadDic = new Dictionary<string, UnityEngine.Object>();
		}
		if (this.effectPreLoadDic.ContainsKey(effectName))
		{
			return this.effectPreLoadDic[effectName] as GameObject;
		}
		return null;
	}

	/// <summary>
	/// Drives every effect's lifecycle and must be called once per frame. The UI pass may return
	/// early after removing one expired entry, which skips the battle pass for that frame. In the
	/// battle pass, reaching one record's pooling window also ends the frame.
	/// </summary>
	public void Update()
	{
		if (this.UIeffectInfoList != null && this.UIeffectInfoList.Count > 0)
		{
			for (int i = 0; i < this.UIeffectInfoList.Count; i++)
			{
				// UI entries are created inactive. This switches one on the first frame its start
				// time has arrived and it has not yet expired, and _isplay keeps it from being
				// activated again.
				if (Time.realtimeSinceStartup >= this.UIeffectInfoList[i]._startTime && Time.realtimeSinceStartup < this.UIeffectInfoList[i]._endTime && !this.UIeffectInfoList[i]._isplay)
				{
					this.UIeffectInfoList[i]._isplay = true;
					this.UIeffectInfoList[i]._effectObj.SetActive(true);
				}
				// An expired UI effect is destroyed and its bundle deleted instead of pooled. Only
				// the first expired entry is handled each frame.
				if (Time.realtimeSinceStartup > this.UIeffectInfoList[i]._endTime)
				{
					UnityEngine.Object.Destroy(this.UIeffectInfoList[i]._effectObj);
					AssetInfoMgr.Instance.DeleteAssetBundle(this.UIeffectInfoList[i].effectName, true);
					this.UIeffectInfoList.RemoveAt(i);
					return;
				}
			}
		}
		if (this.effectInfoList != null && this.effectInfoList.Count > 0)
		{
			for (int j = 0; j < this.effectInfoList.Count; j++)
			{
				// Records whose destroy time is exactly 0 are torn down on the next Update,
				// including unloading the cached prefab when the record came from the cache.
				if (this.effectInfoList[j]._destorytime == 0f)
				{
					if (this.effectInfoList[j]._effectObj != null)
					{
						UnityEngine.Object.Destroy(this.effectInfoList[j]._effectObj);
					}
					if (this.effectInfoList[j].ispro)
					{
						this.UnLoadBattleRes(this.effectInfoList[j].effectName);
					}
					this.effectInfoList.Remove(this.effectInfoList[j]);
				}
				else
				{
					// In the grace window (after end, before destroy), a record not yet pooled
					// gets its instance parked for reuse and its finish callback fired with the
					// stored param. isinpool ensures this happens once.
					if (Time.realtimeSinceStartup > this.effectInfoList[j]._endTime && Time.realtimeSinceStartup < this.effectInfoList[j]._destorytime && !this.effectInfoList[j].isinpool)
					{
						// A null object here means GetEffect already reused this instance for a
						// newer effect, so only the stale record is dropped.
						if (this.effectInfoList[j]._effectObj == null)
						{
							this.effectInfoList.Remove(this.effectInfoList[j]);
						}
						else
						{
							this.ReturnEffect(this.effectInfoList[j]._effectObj);
							this.effectInfoList[j].isinpool = true;
							if (this.effectInfoList[j].EffectPlayFinish != null)
							{
								this.effectInfoList[j].EffectPlayFinish(this.effectInfoList[j].param);
							}
						}
						return;
					}
					// After the grace period the instance is pulled from the pool so it cannot be
					// reused, then destroyed. For records created by LoadNoEffectCallBack the
					// effect name is also passed to UnLoadBattleRes.
					if (Time.realtimeSinceStartup > this.effectInfoList[j]._destorytime)
					{
						if (this.effectInfoList[j]._effectObj != null)
						{
							this.removeEffect(this.effectInfoList[j]._effectObj);
							UnityEngine.Object.Destroy(this.effectInfoList[j]._effectObj);
						}
						if (!this.effectInfoList[j].ispro)
						{
							this.UnLoadBattleRes(this.effectInfoList[j].effectName);
						}
						this.effectInfoList.Remove(this.effectInfoList[j]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Drops the cached prefab and deletes its asset bundle, but only if the name is still cached,
	/// so calling it twice does nothing the second time.
	/// </summary>
	public void UnLoadBattleRes(string effectName)
	{
		if (this.effectPreLoadDic != null && this.effectPreLoadDic.ContainsKey(effectName))
		{
			this.effectPreLoadDic.Remove(effectName);
			AssetInfoMgr.Instance.DeleteAssetBundle(effectName, true);
		}
	}

	/// <summary>
	/// Tears down all battle effects: tracked instances, every pooled object, and every cached
	/// prefab with its bundle. The pool and the cache are set to null afterwards. GetEffect and
	/// removeEffect recreate the pool, and GetEffectObj and PreLoadEffect recreate the cache.
	/// </summary>
	public void UnAllLoadBattleRes()
	{
		if (this.effectInfoList != null)
		{
			for (int i = 0; i < this.effectInfoList.Count; i++)
			{
				if (this.effectInfoList[i]._effectObj != null)
				{
					this.removeEffect(this.effectInfoList[i]._effectObj);
					UnityEngine.Object.Destroy(this.effectInfoList[i]._effectObj);
				}
			}
			this.effectInfoList.Clear();
		}
		if (EffectMgr.pool != null)
		{
			using (Dictionary<string, List<GameObject>>.Enumerator enumerator = EffectMgr.pool.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					for (int j = 0; j < enumerator.Current.Value.Count; j++)
					{
						if (enumerator.Current.Value[j] != null)
						{
							UnityEngine.Object.Destroy(enumerator.Current.Value[j]);
						}
					}
					enumerator.Current.Value.Clear();
				}
			}
			EffectMgr.pool.Clear();
			EffectMgr.pool = null;
		}
		if (this.effectPreLoadDic != null)
		{
			using (Dictionary<string, UnityEngine.Object>.Enumerator enumerator2 = this.effectPreLoadDic.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					AssetInfoMgr.Instance.DeleteAssetBundle(enumerator2.Current.Key, true);
				}
			}
			this.effectPreLoadDic.Clear();
			this.effectPreLoadDic = null;
		}
		this.index = 0;
	}

	/// <summary>
	/// UI effects always load through AssetInfoMgr, with no pool or cache. The record is created in
	/// LoadUIEffectCallBack, and the object stays hidden until `delay` seconds have passed.
	/// </summary>
	public void PlayUIEffect(string effectName, Transform emitter, float time, bool _mutualexclusion = false, float delay = 0f)
	{
		ParamData param = new ParamData(effectName, emitter, _mutualexclusion, time, delay);
		AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadUIEffectCallBack), param);
	}

	public void PlayUIEffect(string effectName, Vector3 v, float time, bool _mutualexclusion = false, float delay = 0f)
	{
		ParamData param = new ParamData(effectName, v, _mutualexclusion, time, delay);
		AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadUIEffectCallBack), param);
	}

	/// <summary>
	/// Continuity overload: the effect is queued behind the continuity effects already in the UI
	/// list instead of starting after a fixed delay.
	/// </summary>
	public void PlayUIEffect(string effectName, Vector3 v, float time, bool _continuity)
	{
		ParamData param = new ParamData(effectName, v, time, _continuity);
		AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadUIEffectCallBack), param);
	}

	public void PlayUIEffect(string effectName, Transform emitter, float time, bool _continuity)
	{
		ParamData param = new ParamData(effectName, emitter, time, _continuity);
		AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effectName, new LoadAssetCallBack(this.LoadUIEffectCallBack), param);
	}

	/// <summary>
	/// Builds the UI record for a loaded asset. If mutual exclusion is requested, existing
	/// exclusive effects are removed before the new one is added.
	/// </summary>
	private void LoadUIEffectCallBack(UnityEngine.Object asset, ParamData param)
	{
		if (param._mutualexclusion)
		{
			this.Clearmutualexclusion();
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
		if (null == param._t)
		{
			gameObject.transform.position = param._v;
		}
		else
		{
			gameObject.transform.parent = param._t;
			gameObject.transform.localPosition = Vector3.zero;
		}
		EffectInfo effectInfo = new EffectInfo();
		effectInfo.effectName = param.szParam;
		effectInfo._effectObj = gameObject;
		effectInfo._mutualexclusion = param._mutualexclusion;
		// For continuity effects _delay holds the effect's own duration, and
		// GetcontinuityDelayTime sums those durations. Example: queued durations 1.5 and 2 with
		// time = 1 give start now+3.5 and end now+4.5.
		if (param._continuity)
		{
			effectInfo._effectObj.SetActive(false);
			effectInfo._continuity = true;
			effectInfo._delay = param._time;
			float continuityDelayTime = this.GetcontinuityDelayTime();
			effectInfo._startTime = Time.realtimeSinceStartup + continuityDelayTime;
			effectInfo._endTime = Time.realtimeSinceStartup + param._time + continuityDelayTime;
		}
		else
		{
			// Example: time = 2 and delay = 0.5 at now 10 give start 10.5 and end 12.5, and Update
			// activates the object at 10.5.
			effectInfo._effectObj.SetActive(false);
			effectInfo._startTime = Time.realtimeSinceStartup + param._delay;
			effectInfo._endTime = Time.realtimeSinceStartup + param._time + param._delay;
		}
		this.UIeffectInfoList.Add(effectInfo);
	}

	/// <summary>
	/// Sums the full durations of the continuity entries still in the UI list, measured from now.
	/// Entries leave the list when they expire, so the offset shrinks as the queue plays out.
	/// </summary>
	private float GetcontinuityDelayTime()
	{
		float num = 0f;
		for (int i = 0; i < this.UIeffectInfoList.Count; i++)
		{
			if (this.UIeffectInfoList[i]._continuity)
			{
				num += this.UIeffectInfoList[i]._delay;
			}
		}
		return num;
	}

	/// <summary>
	/// Destroys the UI effects flagged as mutually exclusive, deletes their bundles and drops their
	/// records.
	/// </summary>
	private void Clearmutualexclusion()
	{
		for (int i = 0; i < this.UIeffectInfoList.Count; i++)
		{
			if (this.UIeffectInfoList[i]._mutualexclusion)
			{
				UnityEngine.Object.Destroy(this.UIeffectInfoList[i]._effectObj);
				AssetInfoMgr.Instance.DeleteAssetBundle(this.UIeffectInfoList[i].effectName, true);
				this.UIeffectInfoList.RemoveAt(i);
			}
		}
	}
}

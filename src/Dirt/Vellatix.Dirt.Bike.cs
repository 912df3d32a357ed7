/*
 * Builds and maintains the visual bike from a BikeData. Awake caches the bike's source model info,
 * Init accepts only data for that model, and Start or a matching BikeData.dataChanged event runs
 * Reconstruct. Reconstruct swaps in the prefab models for each changed part and for the upgrade,
 * attaching them under named transforms of this bike. It then applies the style texture and raises
 * reconstructed. The _parts and _upgrade caches let repeated rebuilds skip anything that has not
 * changed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
	public class Bike: MonoBehaviour
	{
		#region PROPERTY EVENTS
		public event Action riderChanged;
		public event Action reconstructed;
		#endregion

		#region VIEWER PROPERTIES
		public int materialLod;

		[SerializeField]
		private BikeWheel _frontWheel;

		[SerializeField]
		private BikeWheel _rearWheel;

		public BikeWheel frontWheel
		{
			get { return _frontWheel; }
		}

		public bool frontWheelIsGrounded
		{
			get { return _frontWheel.isGrounded; }
		}

		public BikeWheel rearWheel
		{
			get { return _rearWheel; }
		}

		public bool rearWheelIsGrounded
		{
			get { return _rearWheel.isGrounded; }
		}

		public bool fullyGrounded
		{
			get { return _frontWheel.isGrounded && _rearWheel.isGrounded; }
		}

		public bool partlyGrounded
		{
			get { return _frontWheel.isGrounded || _rearWheel.isGrounded; }
		}

		public Rider rider
		{
			get { return _rider; }
			// Raised on every assignment, even when the same rider is set again.
			set { _rider = value; CommonUtils.SafeInvoke(riderChanged); }
		}

		[SerializeField]
		private Transform _riderBodyPivot;

		public Transform riderBody
		{
			get { return _riderBodyPivot; }
		}

		/// <summary>
		/// Equal to !partlyGrounded; a bike with one wheel down is neither inAir nor fullyGrounded.
		/// </summary>
		public bool inAir
		{
			get { return !_frontWheel.isGrounded && !_rearWheel.isGrounded; }
		}

		[SerializeField]
		private Transform _animationPivot;

		public Transform animationPivot
		{
			get { return _animationPivot; }
		}

		public BikeSourceModelInfo modelSourceInfo
		{
			get;
			private set;
		}
		#endregion

		#region FIELDS
		private Rider _rider;

		private BikeData _data;

		private Transform _transform;

		private BikeUpgradeInfo _upgrade;

		private bool _reconstructed;

		/// <summary>
		/// Last part combined for each part type, so CombinePart can skip types whose part has not
		/// changed.
		/// </summary>
		private Dictionary<BikePartTypeInfo, BikePartInfo> _parts = new Dictionary<BikePartTypeInfo, BikePartInfo>();

		/// <summary>
		/// Models found under this bike by the last Reconstruct; CombinePart and CompineUpgrade use
		/// it to find the models they replace.
		/// </summary>
		private List<BikePartModel> _models = new List<BikePartModel>();
		#endregion

		#region PROPERTIES
		public BikeData data
		{
			get { return _data; }
		}

		public IList<BikePartModel> models
		{
			// Read-only view over the live list, so it reflects later rebuilds.
			get { return _models.AsReadOnly(); }
		}

		public Rigidbody[] rigidbodies
		{
			get;
			private set;
		}
		#endregion

		#region INIT
		private void Awake()
		{
			_transform = transform;
			// Init compares against this value, so Init must run after Awake.
			modelSourceInfo = DBUtils.GetDBItem<BikeSourceModelInfo>(this);
		}
		#endregion

		#region PHYSICS
		private void Start()
		{
			// Builds only if Init supplied data and nothing has been built since. The rigidbodies
			// are gathered afterwards so parts attached by this build are included.
			if (!_reconstructed && _data != null)
				Reconstruct();

			rigidbodies = GetComponentsInChildren<Rigidbody>();
		}
		#endregion

		#region UTILS
		private void OnEnable()
		{
			BikeData.dataChanged += OnBikeDataChanged;
		}

		private void OnDisable()
		{
			// The event is static, so leaving the handler attached would keep disabled bikes
			// receiving changes.
			BikeData.dataChanged -= OnBikeDataChanged;
		}

		public void Init(BikeData data)
		{
			if (modelSourceInfo != data.info.sourceInfo)
				throw new UnityException("Wrong bike data!!!");

			// Clearing the flag makes Start rebuild when Init comes before it. After Start, a
			// rebuild needs an explicit Reconstruct or a dataChanged event.
			_reconstructed = false;
			_data = data;
		}

		private void OnBikeDataChanged(BikeData changed)
		{
			if (changed == _data)
				Reconstruct();
		}

		public void Reconstruct()
		{
			// Both combine steps must run before _models is refilled, because they destroy models
			// listed by the previous build.
			_data.partInfos.ForEach(CombinePart);
			CompineUpgrade(_data.upgradeInfo);

			_models.Clear();
			GetComponentsInChildren<BikePartModel>(true, _models);

            // Must run before UpdateModelStyle, which fetches the MaterialInstance of the same
            // renderer models with a plain GetComponent.
            _models.Where(m => m.hasRenderer).ForEach(m => m.gameObject.GetComponent<MaterialInstance>(true));
			_models.ForEach(UpdateModelStyle);

			_reconstructed = true;
			CommonUtils.SafeInvoke(reconstructed);
		}

		private void CombinePart(BikePartInfo part)
		{
			if (_parts.GetValue(part.type) == part)
				return;

			_parts[part.type] = part;

			foreach (var model in _models)
			{
				// Only models of this part's type are removed; models of other parts and of the
				// upgrade stay.
				if (model.partInfo != null && model.partInfo.type == part.type)
					model.DestroyGameObject();
			}

			CreatePrefab(part);
		}

		private void CompineUpgrade(BikeUpgradeInfo upgrade)
		{
			if (_upgrade == upgrade)
				return;

			_upgrade = upgrade;

			foreach (var model in _models)
			{
				// Models with no partInfo are treated as the upgrade's models and are replaced as
				// a group.
				if (model.partInfo == null)
					model.DestroyGameObject();
			}

			CreatePrefab(upgrade);
		}

		private void CreatePrefab(DBItem item)
		{
			var prefab = DBUtils.LoadPrefab(item);

			if (prefab == null)
			{
				Debug.Log("No prefab " + item.name);
				return;
			}

			var instance = ObjectUtils.Clone(prefab);
			// Each part model is moved out of the clone before the clone is destroyed, so only
			// models Combine could not place are destroyed with it.
			instance.GetComponentsInChildren<BikePartModel>().ForEach(p => Combine(p, _transform));
			UnityEngine.Object.Destroy(instance);
		}

		private void Combine(BikePartModel model, Transform parent)
		{
			var modelTransform = model.transform;
			// The path is resolved relative to the bike's own transform; a missing node leaves the
			// model in the clone.
			var root = parent.Find(model.path);

			if (root == null)
			{
				Debug.LogWarning("No root with name: " + model.path);
				return;
			}

			modelTransform.parent = root;
			modelTransform.localPosition = model.position;
			modelTransform.localEulerAngles = model.angles;
			modelTransform.localScale = model.scale;

            modelTransform.gameObject.layer = Layer.Bike;

            if (model.materials.Length > 0)
                model.modelRenderer.sharedMaterial = model.LoadMaterial(materialLod);
		}

		private void UpdateModelStyle(BikePartModel model)
		{
			if (!model.useStyle || !model.hasRenderer)
				return;

			var instance = model.GetComponent<MaterialInstance>();
			// The style's "Obj" reference is loaded on every call and becomes the main texture of
			// the model's own material instance.
			var texture = ObjectReferenceableUtils.GetTarget<Texture>(_data.styleInfo.Load<ObjectRefInfo>("Obj"));
			instance.material.mainTexture = texture;
		}
		#endregion
	}
}

/*
 * Drives the Animator's IK so that the rider's hands, feet, knees, body and head follow target
 * transforms on the current bike's BikeIK. Awake creates one controller per AvatarIKGoal, two knee
 * hints, a body part and a head part, all enabled. When Rider.bike changes, SetBikeIK points them
 * at the BikeIK's targets or clears them to null. OnAnimatorIK updates every part on layer 0 only.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Preferences;
using System.Collections.Generic;

namespace Vellatix.Dirt {

[RequireComponent(typeof(Rider))]
public class RiderIK: MonoBehaviour {
  public RiderIKBody ikBody { get { return _ikBody; } }
  public RiderIKHead ikHead { get { return _ikHead; } }
  public IDictionary<AvatarIKGoal, RiderIKGoalController> ikGoals { get { return _ikGoals; } }

  Rider _rider;

  Animator _avatar;
  
  BikeIK _bikeIK;

  RiderIKBody _ikBody;
  RiderIKHead _ikHead;
  Dictionary<AvatarIKGoal, RiderIKGoalController> _ikGoals = new Dictionary<AvatarIKGoal, RiderIKGoalController>();
  Dictionary<AvatarIKHint, RiderIKHintController> _ikHints = new Dictionary<AvatarIKHint, RiderIKHintController>();

  List<RiderIKPart> _parts = new List<RiderIKPart>();

  /// <summary>
  /// Relies on InitAvatar having filled the goal and hint dictionaries; their indexers throw for
  /// keys that are missing.
  /// </summary>
  public void SetBikeIK(BikeIK ik) {
    _bikeIK = ik;
    _ikGoals[AvatarIKGoal.LeftFoot].target = ik ? ik.leftFoot : null;
    _ikGoals[AvatarIKGoal.RightFoot].target = ik ? ik.rightFoot : null;

    _ikGoals[AvatarIKGoal.LeftHand].target = ik ? ik.leftHand : null;
    _ikGoals[AvatarIKGoal.RightHand].target = ik ? ik.rightHand : null;

    _ikHints[AvatarIKHint.LeftKnee].target = ik ? ik.leftKnee : null;
    _ikHints[AvatarIKHint.RightKnee].target = ik ? ik.rightKnee : null;

    _ikBody.target = ik ? ik.body : null;
    _ikHead.target = ik ? ik.lookAt : null;

    // After the targets are set, a present bike replaces _bikeIK with its own BikeIK, and the
    // rider transform is reset to the bike's animationPivot through ResetPRS.
    if (_rider.bike) {
      _bikeIK = _rider.bike.GetComponent<BikeIK>();
      _rider.transform.ResetPRS(_rider.bike.animationPivot);
    }
  }

  void Awake() {
    _rider = GetComponent<Rider>();
    InitAvatar();
  }

  void OnEnable() {
    _rider.bikeChanged += OnBikeChanged;
  }

  void OnDisable() {
    _rider.bikeChanged -= OnBikeChanged;
  }

  void OnBikeChanged() {
    var iBike = _rider.bike;
    var iIK = iBike ? iBike.GetComponent<BikeIK>() : null;
    SetBikeIK(iIK);
  }

  void InitAvatar() {
    _avatar = GetComponent<Animator>();

    // Covers all four AvatarIKGoal values, so every goal looked up in SetBikeIK has a controller.
    foreach (var iGoal in EnumUtils.GetValues<AvatarIKGoal>()) {
      var iGoalController = RiderIKPart.CreatePart<RiderIKGoalController>(_avatar);
      iGoalController.goal = iGoal;
      iGoalController.weight = 1;
      _parts.Add(iGoalController);
      _ikGoals.AddOrSet(iGoal, iGoalController);
    }

    // Only the knee hints are created; elbow hints get no controller.
    var iHints = new [] { AvatarIKHint.LeftKnee, AvatarIKHint.RightKnee };
    foreach (var iHint in iHints) {
      var iHintController = RiderIKPart.CreatePart<RiderIKHintController>(_avatar);
      iHintController.hint = iHint;
      iHintController.weight = 1;
      _ikHints[iHint] = iHintController;
      _parts.Add(iHintController);
    }

    _ikBody = RiderIKPart.CreatePart<RiderIKBody>(_avatar);
    _parts.Add(_ikBody);

      _ikHead = RiderIKPart.CreatePart<RiderIKHead>(_avatar);
    _parts.Add(_ikHead);

    // Parts are enabled only after all of them have been created.
    _parts.ForEach(p => p.ikEnabled = true);
  }

  /// <summary>
  /// Unity calls this once per layer that has an IK pass, and the layer check keeps the parts to
  /// one update per frame.
  /// </summary>
  void OnAnimatorIK(int layer) {
    if (layer == 0) {
      _parts.ForEach(p => p.UpdateIK());
    }
  }
}
}

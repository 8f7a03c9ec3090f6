/*
 * A static helper library for vector and angle arithmetic, choosing a script by influence,
 * tag-keyed target lists, rigidbody movement, shooting, mouse-to-world mapping and a keyboard
 * camera. Target handling is a chain. Colliders.TargetsRefresher clears the per-tag lists, and the
 * Coll* methods fill them from the colliders passed in. Brain.FindTrgt then uses
 * Distance.GetTargMinDistList to pick the nearest. The movement and rotation helpers use
 * Direction.ZerosY and V3 to keep pushes and facing horizontal. Camera.Manip3D takes its direction
 * vectors from UserScript.MethodsLib.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

namespace MyLib
{
    /// <summary>
    /// Sine and cosine that take degrees through Deg2Rad; CosD(60) is about 0.5.
    /// </summary>
    class Math
    {
        public static float CosD(float _degree) 
        {
            return Mathf.Cos(Mathf.Deg2Rad * _degree);
        }
        public static float SinD(float _degree)
        {
            return Mathf.Sin(Mathf.Deg2Rad * _degree);
        }
    }
    class Brain
    {
        /// <summary>
        /// Keeps every component whose ToString text lacks "UnityEngine". Unity's component string
        /// includes the namespaced type name, so built-in components drop out. The test covers the
        /// whole text, the object's name included.
        /// </summary>
        public static List<Component> GetScripts(GameObject _currentGO)
        {
            List<Component> _scripts = new List<Component>();
            Component[] components = _currentGO.GetComponents(typeof(Component));
            foreach (Component component in components)
            {
                if (!component.ToString().Contains("UnityEngine"))
                {
                    _scripts.Add(component);
                }
            }
            return _scripts;
        }
        /// <summary>
        /// Returns the BaseInfluenceScript with the highest f_GetInfluence and skips other
        /// component types. highChance starts at 0, so only a positive influence can win, and an
        /// empty list or all-zero influences give null. Ties keep the earlier script: influences 3,
        /// 7, 7 pick the first 7.
        /// </summary>
        public static Component ChangeActive(List<Component> _scripts)
        {
            float highChance = 0;
            int chance = -1;
            Component activeScript = null;
            foreach (Component script in _scripts)
            {
                BaseInfluenceScript temp = script as BaseInfluenceScript;
                if (temp != null)
                {
                    chance = temp.f_GetInfluence();
                    if (chance > highChance)
                    {
                        highChance = chance;
                        activeScript = script;
                    }
                }
            } 
            return activeScript;
        }
        /// <summary>
        /// Grows the sphere trigger to cover _distToTrgt, then returns the nearest object in the
        /// list for the tag. The floor is multiplied by localScale.x because the radius is in local
        /// units while the search measures world positions. A tag missing from the dictionary makes
        /// the indexer throw KeyNotFoundException.
        /// </summary>
        public static GameObject FindTrgt(string _collScriptOptTag, float _distToTrgt, SphereCollider _sc, Dictionary<string, List<GameObject>> _boundWithTrgtList)
        {
            if (_sc.radius < _distToTrgt)
            {
                // The radius only grows; a larger existing radius is kept.
                _sc.radius = _distToTrgt;
            }
            return Distance.GetTargMinDistList(_sc.gameObject, _boundWithTrgtList[_collScriptOptTag], _distToTrgt * _sc.transform.localScale.x);
        }
        /// <summary>
        /// True only when strictly closer than _distance, measured from the agent's transform in a
        /// straight line.
        /// </summary>
        public static bool isEngageCompleted(NavMeshAgent _this, Vector3 _target, float _distance )
        {

            if (Vector3.Distance(_this.transform.position, _target) < _distance)
            {
                return true;
            }
            return false;
        }
    }
    class PlayerC
    {
        /// <summary>
        ///     WASD only pushes movements on XZ axis!
        /// </summary>
        /// <param name="_rb"> Rigidbody object</param>
	    /// <param name="_ms"> Float var for moveSpeed</param>
        public static void WASD_XZ(ref Rigidbody _rb, float _ms)
        {
            
            // VelocityChange ignores mass, and the force is in the body's local axes. GetAxis
            // ranges over -1 to 1, so each call adds up to _ms on local X and on local Z.
            _rb.AddRelativeForce(new Vector3(Input.GetAxis("Horizontal") * _ms, 0, Input.GetAxis("Vertical") * _ms), ForceMode.VelocityChange);
        }
    }

    class Shoots
    {
        /// <summary>
        /// Spawns the shot one _direction length past _offset, facing _direction, with velocity
        /// _direction * _shootPower, so a non-unit direction also scales the speed. The prefab
        /// needs a Rigidbody, and the shot is destroyed after _detonate seconds.
        /// </summary>
        public static GameObject makeShoot(Vector3 _direction, Vector3 _offset, GameObject _shootPrefab, float _shootPower, float _detonate)
        {
            var gun = GameObject.Instantiate(_shootPrefab, _offset + _direction, Quaternion.LookRotation(_direction));
            gun.GetComponent<Rigidbody>().AddForce(_direction * _shootPower, ForceMode.VelocityChange);
            GameObject.Destroy(gun, _detonate);
            return gun;
        }
    }

    class Rays
    {
        /// <summary>
        /// Particle module structs write through to their system, so values set on these copies
        /// change the live effect. The shape depth becomes the hit distance, and child 0 moves to
        /// the midpoint. Emission is 100 per rounded unit: a hit at 7.6 gives 800 per second.
        /// </summary>
        public static void rayChngLaser(ParticleSystem.ShapeModule _shaper, ParticleSystem _ps, RaycastHit _hit, ParticleSystem.EmissionModule _emission, Transform _transform)
        {
            _shaper.scale = new Vector3(_ps.shape.scale.x, _ps.shape.scale.y, _hit.distance);
            _transform.GetChild(0).localPosition = new Vector3(_transform.GetChild(0).localPosition.x, _transform.GetChild(0).localPosition.y, _hit.distance / 2f);
            _emission.rateOverTime = 100 * Mathf.RoundToInt(_hit.distance);
        }
    }

    class Colliders
    {       
        /// <summary>
        /// Does anything only while _isListRefresh is false. It empties the list for each tag in
        /// _listTags, and each tag must be a key of the dictionary. On return the lists are empty,
        /// _sc is disabled and both flags are false.
        /// </summary>
        public static void TargetsRefresher(ref bool _isListAccessable, ref bool _isListRefresh, List<string> _listTags, ref SphereCollider _sc, float _SCReachargeSpeed, ref Dictionary<string, List<GameObject>> _m_currentTargetListDict )
        {
            if (!_isListRefresh)
            {
                _isListRefresh = true;
                foreach (string _optTag in _listTags)
                {
                    _m_currentTargetListDict[_optTag].Clear();
                }
                _sc.enabled = true;
                WaitForSeconds time1 = new WaitForSeconds(Time.deltaTime);
                _sc.enabled = false;
                _isListAccessable = true;
                WaitForSeconds time2 = new WaitForSeconds(1);
                _isListAccessable = false;
                _isListRefresh = false;
            }
        }

        /// <summary>
        /// Adds the other object only when it is tagged "Alive", is not this object and is not
        /// already listed, so each target appears once. CollDead and CollFood apply the same rule
        /// for "Dead" and "Food".
        /// </summary>
        public static void CollAlive(GameObject This, Collider other, ref List<GameObject> targets)
        {
            if (other.tag == "Alive" &&  other.gameObject != This.gameObject && !targets.Contains(other.gameObject))
            {
                targets.Add(other.gameObject);
            }
            return;
        }
        public static void CollDead(GameObject This, Collider other, ref List<GameObject> targets)
        {
            if (other.tag == "Dead" && other.gameObject != This.gameObject && !targets.Contains(other.gameObject))
            {
                targets.Add(other.gameObject);
            }
            return; 
        }
        public static void CollFood(GameObject This, Collider other, ref List<GameObject> targets)
        {
            if (other.tag == "Food" && other.gameObject != This.gameObject && !targets.Contains(other.gameObject))
            {
                targets.Add(other.gameObject);
            }
            return;
        }
        /// <summary>
        /// The same rule for any tag, using the list stored under _tag; the dictionary must already
        /// contain that key.
        /// </summary>
        public static void CollSpecTag(string _tag, GameObject _this, Collider _other, ref Dictionary<string, List<GameObject>> _targets)
        {
            if (_other.tag == _tag && _other.gameObject != _this.gameObject && !_targets[_tag].Contains(_other.gameObject))
            {
                _targets[_tag].Add(_other.gameObject);
            }
        }
    }

    class Distance
    {
        /// <summary>
        /// Mathf.Min equals curDistance only when that distance is no greater than both the floor
        /// and the best so far, so ties go to the later entry. With floor 5, distances 3, 7 and 2
        /// take 3, skip 7, then take 2. Null entries are skipped, and the result is null when
        /// nothing is within the floor.
        /// </summary>
        public static GameObject GetTargMinDistList(GameObject This, List<GameObject> listTargets, float distanceFloor) {
            var minDistance = Mathf.Infinity;
            GameObject target = null;
            if (listTargets.Count > 0)
            {
                foreach (var go in listTargets)
                {
                    if (go != null)
                    {
                        Vector3 diff = This.transform.position - go.transform.position;
                        var curDistance = diff.magnitude;
                        if (Mathf.Min(curDistance, distanceFloor, minDistance) == curDistance)
                        {
                            minDistance = curDistance;
                            target = go;
                        }
                    }
                }
            }
            return target;
        }

    }

    class Direction
    {
        /// <summary>
        /// Copy of target with the Y component set to 0.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static Vector3 ZerosY(Vector3 target)
        {
            return new Vector3(target.x, 0, target.z);
        }

        /// <summary>
        /// Each GetDirBtwnVec method drops one axis and normalizes the difference. For the Y
        /// version, (0,0,0) to (3,5,4) gives (0.6, 0, 0.8). Points that differ only on the dropped
        /// axis give the zero vector.
        /// </summary>
        public static Vector3 GetDirBtwnVecNZerosX(Vector3 from, Vector3 to)
        {
            return new Vector3(0, to.y - from.y, to.z - from.z).normalized;
        }
        public static Vector3 GetDirBtwnVecNZerosY(Vector3 from, Vector3 to)
        {
            return new Vector3(to.x - from.x, 0, to.z - from.z).normalized;
        }
        public static Vector3 GetDirBtwnVecNZerosZ(Vector3 from, Vector3 to)
        {
            return new Vector3(to.x - from.x, to.y - from.y, 0).normalized;
        }
        /// <summary>
        /// Vector3.right in _transform.
        /// </summary>
        /// <param name="_transform">From transform</param>
        /// <returns></returns>
        public static Vector3 GetLocalDirTfNRight(Transform _transform)
        {
            // InverseTransformDirection expresses a world axis in local space, so this is world
            // right seen from _transform, not the transform's own right.
            return _transform.InverseTransformDirection(Vector3.right).normalized;
        }
        public static Vector3 GetLocalDirTfNUp(Transform _transform)
        {
            return _transform.InverseTransformDirection(Vector3.up).normalized;
        }
        public static Vector3 GetLocalDirTfNForward(Transform _transform)
        {
            return _transform.InverseTransformDirection(Vector3.forward).normalized;
        }


    }

    class V3
    {
        /// <summary>
        /// X == 0
        /// </summary>
        /// <param name="_v3"> _v3 with its x value set to 0</param>
        /// <returns></returns>
        public static Vector3 zerosX(Vector3 _v3)
        {
            // Vector3 is a struct, so _v3 is a copy and the caller's vector is unchanged; each V3
            // method returns the edited copy.
            _v3.x = 0;
            return _v3;
        }
        /// <summary>
        ///  Y == 0;
        /// </summary>
        /// <param name="_v3"></param>
        /// <returns></returns>
        public static Vector3 zerosY(Vector3 _v3)
        {
            _v3.y = 0;
            return _v3;
        }
        /// <summary>
        ///  Z == 0;
        /// </summary>
        /// <param name="_v3"></param>
        /// <returns></returns>
        public static Vector3 zerosZ(Vector3 _v3)
        {
            _v3.z = 0;
            return _v3;
        }
        public static Vector3 zerosXY(Vector3 _v3)
        {
            _v3.x = 0;
            _v3.y = 0;
            return _v3;
        }
        public static Vector3 zerosYZ(Vector3 _v3)
        {
            _v3.y = 0;
            _v3.z = 0;
            return _v3;
        }
        public static Vector3 zerosXZ(Vector3 _v3)
        {
            _v3.x = 0;
            _v3.z = 0;
            return _v3;
        }
        public static Vector3 setX(Vector3 _v3, float _x)
        {
            _v3.x = _x;
            return _v3;
        }
        public static Vector3 setY(Vector3 _v3, float _y)
        {
            _v3.y = _y;
            return _v3;
        }
        public static Vector3 setZ(Vector3 _v3, float _z)
        {
            _v3.z = _z;
            return _v3;
        }


    }

    class Rotation
    {
        /// <summary>
        ///     Reference to calling object
        /// </summary>
        /// <param name="transformOfTarget">GameObject.transform of calling obj</param>
        /// <param name="distance">Float max distance to target</param>
        /// <returns></returns>
        public static Vector3 GetVecBehndRotX(Transform transformOfTarget, float distance)
        {
            // With X angle a, returns (sin a, cos a, 0) times distance.
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.x) * Vector3.up * distance + Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.x) * Vector3.right * distance;

        }
        public static Vector3 GetVecBehndRotY(Transform transformOfTarget, float distance)
        {
            // With yaw y, returns (sin y, 0, cos y) times distance, the horizontal forward for
            // that yaw. Camera.Manip3D passes a negative distance to get a point behind.
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y) * Vector3.forward * distance + Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y) * Vector3.right * distance;

        }
        public static Vector3 GetVecBehndRotZ(Transform transformOfTarget, float distance)
        {
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.z) * Vector3.up * distance + Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.z) * Vector3.right * distance;
        }
        public static Vector3 GetVecLeftRotY(Transform transformOfTarget, float distance)
        {
            // Returns (-cos y, 0, sin y) times distance, the horizontal left for yaw y; yaw 90
            // gives about (0, 0, distance).
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y) * Vector3.left * distance + -(Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y)) * Vector3.back * distance;

        }
  
        /// <summary>
        /// Both points are flattened to Y 0, so only yaw is aimed. The result slerps from
        /// localRotation by deltaTime * speed and is only returned. Slerp clamps the fraction at 1,
        /// so a large speed snaps straight to the target rotation.
        /// </summary>
        public static Quaternion RotSlowAtPntAxisY(Transform thisTransform, Vector3 pointToRotate, float speed)
        {
            pointToRotate = Direction.ZerosY(pointToRotate);
            Vector3 _pos = Direction.ZerosY(thisTransform.position);
            Vector3 dir = pointToRotate - _pos;
            Quaternion rot = Quaternion.LookRotation(dir);
            return Quaternion.Slerp(thisTransform.localRotation, rot, Time.deltaTime * speed);
        }
    }

    class Movements
    {
        public static void RbMoveToPntWrldMap(Vector3 _target, ref Rigidbody _rb, ref Transform _transform, float _mvSpeed)
        {
            // The force has magnitude _mvSpeed whatever the distance, uses the default Force mode
            // and lies only in the XZ plane.
            Vector3 _dir = Direction.ZerosY(_target - _transform.position);
            _rb.AddForce(_dir.normalized * _mvSpeed);
        }
        public static void RbMoveToCntrWrldMapTfELookAt(ref Rigidbody _rb, ref Transform _transform, float _mvSpeed)
        {
            _transform.LookAt(Vector3.zero);
            // Clears pitch after LookAt, so the object faces the origin but stays level. The push
            // uses the full -position, so it also has a vertical part.
            _transform.eulerAngles = new Vector3(0, _transform.eulerAngles.y, _transform.eulerAngles.z);
            Vector3 _dir = -_transform.position;
            _rb.AddForce(_dir.normalized * _mvSpeed, ForceMode.VelocityChange);
        }

        public static void RbMoveToPntWrldMapTfELookAt(Vector3 _target, ref Rigidbody _rb, ref Transform _transform, float _mvSpeed)
        {
            _transform.LookAt(_target);
            _transform.eulerAngles = V3.zerosX(_transform.eulerAngles);
            RbMoveToPntWrldMap(_target, ref _rb, ref _transform, _mvSpeed);
        }

        public static void RbMoveFromPntWrldMapTfELookAt(Vector3 _target, ref Rigidbody _rb, ref Transform _transform, float _mvSpeed)
        {
            _transform.LookAt(_target);
            _transform.eulerAngles = V3.zerosX(_transform.eulerAngles);
            // Faces the target but passes a negated speed, so the push points away from it.
            RbMoveToPntWrldMap(_target, ref _rb, ref _transform, -_mvSpeed);
        }
        /// <summary>
        /// Object-GameObject moves toward target;
        /// </summary>
        /// <param name="_mvSpeed">float var, move speed;</param>
        /// <param name="_rSpeed">float var, rotation speed;</param>
        /// <param name="_target">About target info</param>
        /// <param name="_rb"></param>
        /// <param name="_transform"></param>
        public static void RbMoveToPntWrldMapLerpQLookAtZerosY(ref Rigidbody _rb, ref Transform _transform, Vector3 _target, float _mvSpeed, float _rSpeed)
        {
            RbMoveToPntWrldMap(_target, ref _rb, ref _transform, _mvSpeed);
            Vector3 targetPos = Direction.ZerosY(_target - _transform.position);
            Quaternion newRotation = Quaternion.LookRotation(targetPos);
            // _rSpeed is the Slerp fraction for each call, clamped to 0..1: 1 turns fully to the
            // target and 0 keeps the current rotation.
            _transform.rotation = Quaternion.Slerp(_transform.localRotation, newRotation, _rSpeed);
        }



        public static void TfStartJump(ref Transform _transform, float _floorCanJump, float _jumpPower)
        {
            // Jumps only while the object is below _floorCanJump, and the object needs a
            // Rigidbody.
            if (_transform.position.y < _floorCanJump)
            {
                _transform.GetComponent<Rigidbody>().AddForce(Vector3.up * _jumpPower, ForceMode.VelocityChange);
            }
        }
        public static Vector3 TfLerpToTrgtAtX(GameObject _focusOn, float _curDistance, float _newDistance, float _minBound, float _maxBound, float _delta)
        {
            // Clamps the goal, moves the current value a _delta fraction toward it and puts it on
            // one axis of the focus position. With cur 10, new 30, bounds 5..20 and delta 0.5, the
            // result is 15. The new value is only returned inside the vector.
            _newDistance = Mathf.Clamp(_newDistance, _minBound, _maxBound);
            _curDistance = Mathf.Lerp(_curDistance, _newDistance, _delta);
            return new Vector3(_curDistance, _focusOn.transform.position.y, _focusOn.transform.position.z);
        }
        public static Vector3 TfLerpToTrgtAtY(GameObject _focusOn, float _curDistance, float _newDistance, float _minBound, float _maxBound, float _delta)
        {
            _newDistance = Mathf.Clamp(_newDistance, _minBound, _maxBound);
            _curDistance = Mathf.Lerp(_curDistance, _newDistance, _delta);
            return new Vector3(_focusOn.transform.position.x, _curDistance, _focusOn.transform.position.z);
        }
        public static Vector3 TfLerpToTrgtAtZ(GameObject _focusOn, float _curDistance, float _newDistance, float _minBound, float _maxBound, float _delta)
        {
            _newDistance = Mathf.Clamp(_newDistance, _minBound, _maxBound);
            _curDistance = Mathf.Lerp(_curDistance, _newDistance, _delta);
            return new Vector3(_focusOn.transform.position.x, _focusOn.transform.position.y, _curDistance);
        }
    }

    class MouseRotations
    {
        public static Vector3 getMousPosRelatTrnsAtY(Transform _transformOffset)
        {
            // Fully qualified because MyLib.Camera in this namespace would otherwise take the name
            // Camera.
            var cam = UnityEngine.Camera.main;
            Vector3 v3 = Input.mousePosition;
            // The mouse's vertical offset from screen center maps to X with its sign flipped, and
            // the horizontal offset maps to Z. Each offset is normalized to -1..1 and scaled by
            // that screen size over 76, then added to the offset's position. On 1920 by 1080, the
            // right edge adds about 25.3 to Z and the top edge subtracts about 14.2 from X.
            v3 = new Vector3(-((v3.y - (cam.pixelHeight / 2f)) / (cam.pixelHeight / 2f)) * (cam.pixelHeight / 76f) + _transformOffset.position.x,
                0,
                -((cam.pixelWidth - v3.x - (cam.pixelWidth / 2f)) / (cam.pixelWidth / 2f)) * (cam.pixelWidth / 76f) + _transformOffset.position.z);

            return v3;
        }
    }

    class MousePosition
    {
        public static Vector3 getMousPosByRay()
        {
            Ray r = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Casts up to 100 units. On a miss, hit keeps its default value, so the result is
            // Vector3.zero.
            Physics.Raycast(r, out hit, 100);
            return hit.point;
        }
    }

    class Interaction {
        /// <summary>
        /// An inclusive test on the full 3D distance. These checks are instance methods, so callers
        /// need an Interaction object.
        /// </summary>
        public bool isInterractPntRadius(Vector3 _myPos, Vector3 _pnt, float _distance) 
        {
            if ((_pnt - _myPos).magnitude <= _distance)
            {
                return true;
            }
            else { return false; }
        }

        public bool isInterractPntRadiusZerosY(Vector3 _myPos, Vector3 _pnt, float _distance)
        {
            if ((Direction.ZerosY(_pnt) - Direction.ZerosY(_myPos)).magnitude <= _distance)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// True when the horizontal distance is greater than _distanceF and at most _distanceS.
        /// With 2 and 5, a distance of 2 gives false, 3 and 5 give true, and 6 gives false.
        /// </summary>
        public bool isInterractPntBtwnRadiusesZerosY(Vector3 _myPos, Vector3 _pnt, float _distanceF, float _distanceS)
        {
            if ((Direction.ZerosY(_pnt) - Direction.ZerosY(_myPos)).magnitude > _distanceF)
            {
                if ((Direction.ZerosY(_pnt) - Direction.ZerosY(_myPos)).magnitude <= _distanceS)
                {
                    return true;
                }
            }
            else { return false; }
            return false;
        }
    }
    class Camera
    {
        /// <summary>
        /// When the camera has no parent and an object is set, the camera snaps _distance behind
        /// the object along the camera's yaw and _defHeight above it. W and S then move along the
        /// yaw forward, A and D along its left, and E and Q turn the yaw by _rSpeed. Each step is
        /// applied once per call, not scaled by time.
        /// </summary>
        public static void Manip3D(Transform _curCamT, ref GameObject _objToStick, float _distance, float _defHeight, float _mvSpeed, float _rSpeed )
        {
            if (_curCamT.parent == null && _objToStick != null)
            {
                _curCamT.position = Rotation.GetVecBehndRotY(_curCamT, -_distance) + _objToStick.transform.position + new Vector3(0, _defHeight, 0);
            }

            if (Input.GetMouseButtonDown(1))
            {
                // Clears the caller's reference, so later calls no longer snap to the object.
                _objToStick = null;
            }
            // GetKey is read on every call, so a held key moves the camera on every frame the
            // method runs.
            if (UnityEngine.Input.GetKey("w"))
            {
                _curCamT.position = _curCamT.position + UserScript.MethodsLib.getVectorBehindRotationY(_curCamT, _mvSpeed);
            }
            if (UnityEngine.Input.GetKey("s"))
            {
                _curCamT.position = _curCamT.position - UserScript.MethodsLib.getVectorBehindRotationY(_curCamT, _mvSpeed);

            }
            if (UnityEngine.Input.GetKey("a"))
            {
                _curCamT.position = _curCamT.position + UserScript.MethodsLib.getVectorLeftRotationY(_curCamT, _mvSpeed);
            }
            if (UnityEngine.Input.GetKey("d"))
            {
                _curCamT.position = _curCamT.position - UserScript.MethodsLib.getVectorLeftRotationY(_curCamT, _mvSpeed);

            }
            if (UnityEngine.Input.GetKey("e"))
            {
                _curCamT.eulerAngles = _curCamT.eulerAngles + new Vector3(0, _rSpeed, 0);
            }
            if (UnityEngine.Input.GetKey("q"))
            {
                _curCamT.eulerAngles = _curCamT.eulerAngles + new Vector3(0, -_rSpeed, 0);
            }
        }
    }
}

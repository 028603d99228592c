/*
 * Drives a computer-controlled car around a looping list of waypoints using Unity wheel colliders
 * and forces on the rigidbody. Each physics step, FixedUpdate steers toward the current waypoint,
 * pushes the body forward up to a per-car speed cap, spins and turns the wheel meshes, sets the
 * engine pitch, and reports sliding wheels to the scene's Skidmarks. While the raceison flag of
 * the car_base added in Awake is off, it only holds the front brakes and keeps the visuals and
 * sound going. Update separately watches for the car sitting almost still for over four seconds
 * and lifts and shifts it to free it. Start builds the wheel array and waypoint list that all of
 * these read.
 */
using UnityEngine;
using System.Collections.Generic;

public class car_ai : MonoBehaviour
{
	//#################################################################################
	
	private Skidmarks m_skidmarks = null;
	
	public GameObject wheelFR;
	public GameObject wheelFL;
	public GameObject wheelBR;
	public GameObject wheelBL;
	
	/// <summary>
	/// Filled in Start in the order FR, FL, BR, BL; only the two front entries get a nonzero
	/// m_maxSteer.
	/// </summary>
	protected WheelData[] m_wheels;
	
	// Maximum steering angle of the wheels
	public float maxSteerAngle = 30.0f;
	
	public WheelPosition wheelDrive;
	
	//##################################################################################
	// AUDIO
	
	private AudioSource audioSource;
	
	//##################################################################################
	
	public class WheelData
	{
		public float rotation;
		public bool floorcontact;
		
		public float m_maxSteer;
		
		public WheelPosition m_wheeltype;
		
		public GameObject m_gameobj;
		public WheelCollider m_collider;
		public Vector3 m_center;
		public float m_radius;
		
		public Transform wheeltransform;
		
		// For skidmarking, store last skidmark for continuation
		public int lastSkidMark = -1;
	}
	
	//#####################################################################################
	
	public float CurrentSpeed { get { return rigidbody.velocity.magnitude * 3.6f; } }
	
	//#####################################################################################
	// Waypoint
	
	public GameObject waypointContainer;
	/// <summary>
	/// Child transforms of the object named "Waypoints", in GetComponentsInChildren order;
	/// currentWaypoint indexes it and wraps back to 0 after the last one.
	/// </summary>
	List<Transform> waypoints;
	int currentWaypoint = 0;
	private float ai_inputSteer;
	private float ai_inputTorque;
	/// <summary>
	/// Added to a 100 km/h cap in update_engine; drawn from -30..40 in Start and from -20..20 at
	/// each waypoint reached, so the cap later lies between 80 and 120 km/h.
	/// </summary>
	private float ai_speed_var;
	public string ai_name;
	public int ai_id;
	
	private car_base cbase;
	
	/// <summary>
	/// Time since level load when the speed first fell below 2; scheck marks that this timer is
	/// running.
	/// </summary>
	private float stuck;
	private bool scheck;
	private bool carbreak;
	
	void Awake()
	{
		// raceison on the car_base added here gates both Update and FixedUpdate.
		gameObject.AddComponent("checkpoint_handle");
		cbase = (car_base) gameObject.AddComponent(typeof(car_base));
	}
	
	//#####################################################################################
	
	void Start()
	{
		rigidbody.mass = 800.0f;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		m_wheels = new WheelData[4];
		
		m_wheels[0] = SetupWheel(wheelFR, maxSteerAngle, WheelPosition.Front);
		m_wheels[1] = SetupWheel(wheelFL, maxSteerAngle, WheelPosition.Front);
		m_wheels[2] = SetupWheel(wheelBR, 0, WheelPosition.Back);
		m_wheels[3] = SetupWheel(wheelBL, 0, WheelPosition.Back);
		
		// Moves the centre of mass 2 units below the computed one, which makes the body harder to
		// tip over in turns.
		rigidbody.centerOfMass = (rigidbody.centerOfMass - new Vector3(0,2.0f,0));
		
		m_skidmarks = (Skidmarks) FindObjectOfType(typeof(Skidmarks));
		
		audioSource = audio;
		if (audioSource == null)
			Debug.LogError("No audio source");
		else
			audioSource.volume = 0.75f;
		
		GetWaypoints();
		ai_speed_var = Random.Range (-30.0f, 40.0f);
	}
	
	//#####################################################################
	
	void GetWaypoints() {
		waypointContainer = GameObject.Find("Waypoints");
		
		// The result includes the container's own transform, which the check below leaves out.
		Component[] allChildWaypoints = waypointContainer.GetComponentsInChildren(typeof(Transform));
		
		waypoints = new List<Transform>(allChildWaypoints.Length);
		
		foreach (Component waypoint in allChildWaypoints) {
			if (waypoint != waypointContainer.transform) {
				waypoints.Add(waypoint.transform);
			}
		}
	}
	
	void NavigateTowardsWaypoint()
	{
		Vector3 relativeWaypointPosition = transform.InverseTransformPoint( 
			new Vector3(waypoints[currentWaypoint].position.x,
				transform.position.y,
				waypoints[currentWaypoint].position.z) );
		
		// Atan2(z, x) measures the angle from local +x, the car's forward axis (update_engine
		// pushes along x), so a point straight ahead gives 0; clamping to ±30° and dividing by 30
		// maps e.g. 15° to a steer of 0.5.
		float towardsWaypointAngle = Mathf.Atan2(relativeWaypointPosition.z, relativeWaypointPosition.x);
		
		towardsWaypointAngle *= Mathf.Rad2Deg;
		
		towardsWaypointAngle = (Mathf.Clamp(towardsWaypointAngle, -30.0f, 30.0f));
		ai_inputSteer = towardsWaypointAngle / 30.0f;
		
		ai_inputTorque = 1.0f;
		
		// The reach radius is redrawn every step between 10 and 15 units.
		if (relativeWaypointPosition.magnitude < 10 + Random.Range(0.0f,5.0f))
		{
			currentWaypoint++;
			ai_speed_var = Random.Range (-20.0f, 20.0f);
			if (currentWaypoint >= waypoints.Count)
			{ currentWaypoint = 0;}
		}
	}
	
	//#####################################################################
	
	WheelData SetupWheel(GameObject wheel, float steer, WheelPosition axel)
	{
		if (wheel == null)
			throw new System.Exception("no wheel connected");
		
		WheelData wheelData = new WheelData();
		
		string wheelname = "WheelCollider_" + wheel.name;
		wheelData.m_wheeltype = axel;
		
		// The collider sits on a new sibling object at the wheel mesh's position, so turning the
		// mesh in update_wheel_graphics does not move the collider.
		wheelData.m_gameobj = new GameObject(wheelname);
		wheelData.m_gameobj.transform.parent = wheel.transform.parent;
		wheelData.m_gameobj.transform.position = wheel.GetComponent<Transform>().position;
		wheelData.wheeltransform = wheel.transform;
		
		wheelData.m_radius = GeometryHelper.computeRadius(wheel);
		wheelData.m_center = wheel.GetComponent<Transform>().position;
		
		wheelData.m_maxSteer = steer;
		wheelData.m_collider = (WheelCollider) wheelData.m_gameobj.AddComponent(typeof(WheelCollider));
		wheelData.m_collider.radius = wheelData.m_radius;
		wheelData.m_collider.mass = 20;
		wheelData.m_collider.steerAngle = 0.0f;
		wheelData.m_collider.motorTorque = 0;
		wheelData.m_collider.suspensionDistance = 0.3F;
		
		JointSpring spring = new JointSpring();
		spring.damper = 50.0f;
		spring.spring = 5000.0f;
		wheelData.m_collider.suspensionSpring = spring;
		
		WheelFrictionCurve forwardFriction = new WheelFrictionCurve();
		forwardFriction.asymptoteSlip = 2.0f;
		forwardFriction.asymptoteValue = 10000.0f;
		forwardFriction.extremumSlip = 1.0f;
		forwardFriction.extremumValue = 20000.0f;
		forwardFriction.stiffness = 1;
		wheelData.m_collider.forwardFriction = forwardFriction;
		
		WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve();
		sidewaysFriction.asymptoteSlip = 2.0f;
		sidewaysFriction.asymptoteValue = 10000.0f;
		sidewaysFriction.extremumSlip = 1.0f;
		sidewaysFriction.extremumValue = 20000.0f;
		// The front wheels get slightly less sideways stiffness than the back (0.007 against
		// 0.008), so they lose sideways grip a little sooner.
		if (wheelData.m_wheeltype == WheelPosition.Front)
		{ sidewaysFriction.stiffness = 0.007f; }
		else
		{ sidewaysFriction.stiffness = 0.008f; }
		
		wheelData.m_collider.sidewaysFriction = sidewaysFriction;
		
		wheelData.m_collider.transform.rotation = Quaternion.AngleAxis(90,new Vector3(0,1,0));
		
		return wheelData;
	}
	
	//##########################################################################################################
	
	// Steer = Input steer on scale of -1 - 1 
	// Accel = Input accel on expanded scale -1 - 1
	
	public void update_engine(float steer, float accel)
	{
		// Forward force is applied only below 100 + ai_speed_var km/h, e.g. 110 km/h when
		// ai_speed_var is 10; reverse force has no cap, and the wheels never receive motorTorque.
		if (accel > 0)
		{ if (CurrentSpeed < 100 + ai_speed_var) { rigidbody.AddRelativeForce(5000.0f * accel, 0, 0); } }
		else if (accel < 0)
		{ rigidbody.AddRelativeForce(5000.0f * accel, 0, 0); }
		
		foreach (WheelData wheelData in m_wheels)
		{
			if (wheelData.m_wheeltype == WheelPosition.Front)
			{
				// Breakling
				if (carbreak) { wheelData.m_collider.brakeTorque = 1000; }
				else { wheelData.m_collider.brakeTorque = 0; }
			}
			
			// Back wheels were set up with m_maxSteer 0, so they always stay straight.
			wheelData.m_collider.steerAngle = steer * wheelData.m_maxSteer;
		}
	}
	
	//########################################################################################################
	
	void update_audio()
	{
		if (audioSource != null)
		{
			// Pitch rises with speed in m/s: 20 m/s gives 1.4, and the 2.0 ceiling is reached at
			// 44 m/s.
			audioSource.pitch = 0.9f + (rigidbody.velocity.magnitude / 40);
			audioSource.pitch = Mathf.Clamp(audioSource.pitch, 0.9f, 2.0f);
			if (!audioSource.isPlaying) { audioSource.Play (); }
		}
	}
	
	//########################################################################################################
	
	void update_wheel_graphics () {
		foreach (WheelData wheelData in m_wheels)
		{
			// rpm times 360/60 gives degrees per second; it is scaled by fixedDeltaTime because
			// this runs in FixedUpdate, and Repeat keeps the angle in 0..360.
			wheelData.rotation = Mathf.Repeat(
				wheelData.rotation + Time.fixedDeltaTime * wheelData.m_collider.rpm * 360.0f / 60.0f, 360.0f);
			
			Quaternion rot1 = Quaternion.AngleAxis(270, new Vector3 (1,0,0));
			Quaternion rot2 = Quaternion.AngleAxis(wheelData.rotation, new Vector3 (0,1,0));
			Quaternion rot3 = Quaternion.AngleAxis(180.0f + wheelData.m_collider.steerAngle, new Vector3 (0,0,1));
			Quaternion rot4 = Quaternion.AngleAxis(wheelData.m_gameobj.transform.rotation.eulerAngles.y + 90, new Vector3 (0,1,0));
			Quaternion rot5 = Quaternion.AngleAxis(-wheelData.m_gameobj.transform.rotation.eulerAngles.z, new Vector3 (1,0,0));	
			Quaternion rot = rot4 * rot5 * rot1 * rot3 * rot2;
			
			wheelData.wheeltransform.rotation = rot;
		}
	}
	
	//#####################################################################################################
	
	void Update () {
		if (!cbase.raceison) { return; }
		
		Vector3 velocity = rigidbody.velocity;

		// The timer starts only on the first slow frame and resets once speed reaches 2 again.
		if (velocity.magnitude < 2.0f && scheck == false)
		{
			stuck = Time.timeSinceLevelLoad;
			scheck = true;
		}
		if (velocity.magnitude >= 2.0f) { scheck = false; }
		
		// After more than 4 seconds below 2 m/s the car is stopped, its pitch and roll cleared
		// with heading kept, and moved up 1, sideways by an integer -5..4 and 6 along z in parent
		// space; clearing scheck restarts the timer if it is still slow.
		if (rigidbody.velocity.magnitude < 2.0f && Time.timeSinceLevelLoad - stuck > 4.0f)
		{
			scheck = false;
			rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
			Vector3 eulerAngles = transform.localRotation.eulerAngles;
			eulerAngles.x = 0.0f;
			eulerAngles.y = Mathf.Repeat(eulerAngles.y, 360);
			eulerAngles.z = 0.0f;
			transform.localRotation = Quaternion.Euler(eulerAngles);
			transform.localPosition = transform.localPosition + Vector3.up + new Vector3 (Random.Range(-5,5), 0, 6);
		}
	}
	
	void FixedUpdate()
	{
		// With the race off, steer and force are zero and carbreak brakes the front wheels; no
		// navigation or skidmarks run.
		if (!cbase.raceison) 
		{
			carbreak = true;
			update_engine(0,0);
			update_wheel_graphics();
			update_audio();
			return;
		}
		carbreak = false;
		NavigateTowardsWaypoint();
		// The steer is negated before use, since a positive Atan2 angle means the waypoint lies to
		// the left.
		update_engine(-ai_inputSteer, ai_inputTorque);
		update_wheel_graphics();
		update_audio();
		update_skidmarks();
	}
	
	//####################################################################################################
	// Create skid marks
	
	private void update_skidmarks()
	{
		foreach (WheelData wheelData in m_wheels)
		{
			WheelHit hit = new WheelHit();
			if (wheelData.m_collider.GetGroundHit(out hit))
			{
				// A wheel marks only when |sidewaysSlip| exceeds 3.5; intensity (slip - 3.5) * 2
				// reaches 1 at slip 4.0, and the returned index chains the next mark onto this one
				// while losing contact or grip resets it to -1 so the next mark starts a new
				// strip.
				if (Mathf.Abs(hit.sidewaysSlip) > 3.5f)
					wheelData.lastSkidMark = m_skidmarks.AddSkidMark(hit.point, hit.normal, (Mathf.Abs(hit.sidewaysSlip) - 3.5f) * 2, wheelData.lastSkidMark);
				else
					wheelData.lastSkidMark = -1;
			}
			else
				wheelData.lastSkidMark = -1;
		}
	}
	
	//########################################################################################################
	
	void OnGUI()
	{
	}
	
}

using UnityEngine;

public class car : MonoBehaviour
{
	public class WheelData
	{
		public float rotation; //wheel rotation
		public bool floorcontact;

		public int lastSkidMark = -1;
             
		public float m_maxSteer;     
		public WheelPosition m_wheeltype;//front or back wheel ?
		public GameObject m_gameobj; //the object of the WheelCollider
		public WheelCollider m_collider;
		public Vector3 m_center;
		public float m_radius;
		public Transform wheeltransform;
		
	}
	
	Skidmarks m_skidmarks;
	
	public GameObject wheelFR;
	public GameObject wheelFL;
	public GameObject wheelBR;
	public GameObject wheelBL;
	protected WheelData[] m_wheels;
	public WheelPosition wheelDrive;
	private AudioSource audioSource;
	public float maxSteerAngle = 30f;
	car_base cbase;
	bool carbreak;//shift for break
							
	public float CurrentSpeed {
		// Multiplying by 3.6 turns per-second speed into km/h when a unit is a metre. A speed of
		// 27.8 reads as 100, which is the cutoff used in update_engine.
		get { return rigidbody.velocity.magnitude * 3.6f; }
	}

	void Awake()
	{
		gameObject.AddComponent ("checkpoint_handle");
		cbase=(car_base) gameObject.AddComponent (typeof(car_base));
	}
	void Start ()
	{
				// Remote cars return before m_wheels is built, so it stays null for them. Update
				// and FixedUpdate must keep their matching early return before any wheel access.
				if (Network.peerType!=NetworkPeerType.Disconnected &&  !networkView.isMine) { // if this car is not mine, does't have physics 'tied' to it
						rigidbody.isKinematic = true; 
						return;
				}
				rigidbody.mass = 800.0F;
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
				m_wheels = new WheelData[4]; // 4 wheels
		
				
				// Indices 0 and 1 are the steered front wheels. The rear pair gets a max steer of
				// 0, so steering leaves them straight.
				m_wheels [0] = SetupWheel (wheelFR, maxSteerAngle, WheelPosition.Front); // setup 4 wheels
				m_wheels [1] = SetupWheel (wheelFL, maxSteerAngle, WheelPosition.Front);
				m_wheels [2] = SetupWheel (wheelBR, 0.0f, WheelPosition.Back);
				m_wheels [3] = SetupWheel (wheelBL, 0.0f, WheelPosition.Back);
				
				rigidbody.centerOfMass -= new Vector3 (0, 2, 0); // center of mass adjustment to make the car more stable
				
				// update_skidmarks calls into this without a null check, so the scene needs a
				// Skidmarks object.
				m_skidmarks = (Skidmarks)FindObjectOfType (typeof(Skidmarks));
				
				audioSource = audio; 
				if (audioSource == null) {
						Debug.LogError ("No audio source");
				} else {
						audioSource.volume = 0.75f;
				}
	
		}
		
		WheelData SetupWheel (GameObject wheel, float steer, WheelPosition axel)
		{
				
				// All four wheel fields must be assigned, because an empty one aborts Start.
				if (wheel == null) {
						throw new System.Exception ("no wheel connected");
				}

				WheelData wheelinstantiat = new WheelData ();
		
				string gameObjName = "WheelCollider_" + wheel.name; 

				wheelinstantiat.m_wheeltype = axel;
			
				// The collider sits on a new sibling object rather than the mesh, so
				// update_wheel_graphics can rotate the mesh without turning the collider.
				wheelinstantiat.m_gameobj = new GameObject (gameObjName);
				wheelinstantiat.m_gameobj.transform.parent = wheel.transform.parent; //the parent of wheelcollider is the parent of the wheel model gameobject
				wheelinstantiat.m_gameobj.transform.position = ((Transform)wheel.GetComponent ("Transform")).position; // find the wheel mesh transform component
		
				wheelinstantiat.wheeltransform = wheel.transform;
		
				wheelinstantiat.m_radius = GeometryHelper.computeRadius (wheel); //calculate real size (radius) of the wheel
				wheelinstantiat.m_center = ((Transform)wheel.GetComponent ("Transform")).position;				//copy wheel position rotation to wheelcollider
		
				wheelinstantiat.m_maxSteer = steer;
		
				wheelinstantiat.m_collider = (WheelCollider)wheelinstantiat.m_gameobj.AddComponent (typeof(WheelCollider)); // add wheelcollider component
				wheelinstantiat.m_collider.radius = wheelinstantiat.m_radius; //setting wheelcollider radius
		
				wheelinstantiat.m_collider.mass = 20f;
				wheelinstantiat.m_collider.steerAngle = 0.0f;					
				wheelinstantiat.m_collider.motorTorque = 0.0f;
				wheelinstantiat.m_collider.suspensionDistance = 0.3f;
		
				JointSpring _spring;
				_spring = new JointSpring ();
				_spring.damper = 50.0f;
				_spring.spring = 5000.0f;
				wheelinstantiat.m_collider.suspensionSpring =_spring; //spring setup
				
				WheelFrictionCurve _forwardfriction;
				_forwardfriction = new WheelFrictionCurve ();
				_forwardfriction.asymptoteSlip = 2.0f;
				_forwardfriction.asymptoteValue = 10000.0f;
				_forwardfriction.extremumSlip = 1.0f;
				_forwardfriction.extremumValue = 20000.0f;
				_forwardfriction.stiffness = 1.0f;
				wheelinstantiat.m_collider.forwardFriction = _forwardfriction;
		
				
				WheelFrictionCurve _sidewaysfriction;
				_sidewaysfriction = new WheelFrictionCurve ();
				_sidewaysfriction.asymptoteSlip = 2.0f;
				_sidewaysfriction.asymptoteValue = 10000.0f;
				_sidewaysfriction.extremumSlip = 1.0f;
				_sidewaysfriction.extremumValue = 20000.0f;		
				// Sideways stiffness is far below the forward value of 1, and the rear axle grips
				// slightly more than the front.
				if (wheelinstantiat.m_wheeltype == WheelPosition.Front) { // different stiffness for front axel wheel and back axel wheel
						_sidewaysfriction.stiffness = 0.007f;
				} else
						_sidewaysfriction.stiffness = 0.008f;

				wheelinstantiat.m_collider.sidewaysFriction = _sidewaysfriction;
		
		
				wheelinstantiat.m_collider.transform.rotation = Quaternion.AngleAxis (90, new Vector3 (0, 1, 0));

				
				return wheelinstantiat;
		}
		
		public void update_engine (float steer, float accel) // update engine
		{
				// Forward force applies only below 100 on CurrentSpeed, while negative input is
				// never capped. The force acts along local X, up to 5000 at full input.
				if (accel > 0.0f) {
						if (CurrentSpeed < 100.0f)
								rigidbody.AddRelativeForce (5000.0f * accel, 0.0f, 0.0f);
				} else if (accel < 0.0f) {
						rigidbody.AddRelativeForce (5000.0f * accel, 0.0f, 0.0f);
				}
		
				
				foreach (WheelData wheelinstantiat in m_wheels) {
						if (wheelinstantiat.m_wheeltype == WheelPosition.Front) {
								if(carbreak)
									wheelinstantiat.m_collider.brakeTorque=1000f;
								else 
									wheelinstantiat.m_collider.brakeTorque=0f;
							
						}
			
			
						wheelinstantiat.m_collider.steerAngle = steer * wheelinstantiat.m_maxSteer; // steering
				}
		}
	
	private void update_audio(){ // simply engine sound
		
		if (audioSource != null) {
			// Pitch rises by 1 per 40 units/s and reaches the 2.0 cap at 44. At a speed of 20 it
			// is 1.4.
			audioSource.pitch = 0.9f+rigidbody.velocity.magnitude / 40f;
			audioSource.pitch =Mathf.Clamp (audioSource.pitch, 0.9f, 2.0f);
			if (!audioSource.isPlaying) {
							audioSource.Play ();
			}
		}

	}
	void update_wheel_graphics () //update 3d model of front wheel to match
	{
	
		foreach (WheelData wheelinstantiat in m_wheels) {
				// rpm * 360 / 60 gives degrees per second, and the physics step turns that into
				// this step's spin. For example, 60 rpm at 0.02 s adds 7.2 degrees. Repeat keeps
				// the angle in [0, 360).
				wheelinstantiat.rotation = Mathf.Repeat (wheelinstantiat.rotation + Time.fixedDeltaTime * wheelinstantiat.m_collider.rpm * 360.0f / 60.0f, 360.0f);
				
				Quaternion rotationQuaternion1 = Quaternion.AngleAxis (270.0f, new Vector3 (1, 0, 0)); // twist 3d model to match collider rotationg, ugly but works
				Quaternion rotationQuaternion2 = Quaternion.AngleAxis (wheelinstantiat.rotation, new Vector3 (0, 1, 0));
				Quaternion rotationQuaternion3 = Quaternion.AngleAxis (180.0f + wheelinstantiat.m_collider.steerAngle, new Vector3 (0, 0, 1));
				
				Quaternion directionQuaternion = wheelinstantiat.m_gameobj.transform.rotation;
				Quaternion rotationkorrQuaternion = Quaternion.AngleAxis (directionQuaternion.eulerAngles.y + 90, new Vector3 (0, 1, 0));
				Quaternion rotationQuaternion4 = Quaternion.AngleAxis (-wheelinstantiat.m_gameobj.transform.rotation.eulerAngles.z, new Vector3 (1, 0, 0));
				
				// Quaternion products apply right to left: spin first, then steer, then the model
				// and body corrections. Reordering them changes the pose.
				Quaternion Wrotation = rotationkorrQuaternion * rotationQuaternion4 * rotationQuaternion1 * rotationQuaternion3 * rotationQuaternion2;
				wheelinstantiat.wheeltransform.rotation = Wrotation;
	
		}
	}

	void Update ()
	{
		if (!cbase.raceison) 
						return;

		if (Network.peerType != NetworkPeerType.Disconnected && !networkView.isMine) // if this car is not mine, does't have physics 'tied' to it
						return;
		//player can press R to put the car on track if it falls or flips over
		if (Input.GetKeyDown ("r")) {
			
			// R is read here because GetKeyDown is per frame and can be missed in FixedUpdate. The
			// reset keeps only the heading and lifts the car one unit.
			rigidbody.velocity = new Vector3 (0, 0, 0); //stop the car

			Vector3 Euler_Angle = transform.localRotation.eulerAngles;
						
			Euler_Angle.x = 0;
			Euler_Angle.y = Mathf.Repeat (Euler_Angle.y, 360);
			Euler_Angle.z = 0;
			transform.localRotation = Quaternion.Euler (Euler_Angle);		
			transform.localPosition = transform.localPosition + Vector3.up;
		}
	}
	
	void FixedUpdate ()
	{
		if (Network.peerType != NetworkPeerType.Disconnected && !networkView.isMine) // if this car is not mine, does't have physics 'tied' to it
						return;
		
		
		if (!cbase.raceison) {	
						// Before the race, the front brakes hold, steering centres, and no
						// skidmarks are laid.
						carbreak=true;
				update_engine (0.0f, 0.0f);
				update_wheel_graphics ();
				update_audio ();
			
				return;
		}
	
		float steerangle = 0.0f;
		float accel = 0.0f;
		
		steerangle = Input.GetAxis ("Horizontal");
		accel = Input.GetAxis ("Vertical");
		if (Input.GetKey (KeyCode.Space)) 
			{
			carbreak=true;
			} else
			carbreak=false;
			
				

		update_engine (steerangle, accel);
		update_wheel_graphics ();
		update_audio ();
		update_skidmarks ();
		
	}
	
	private void update_skidmarks ()
	{ 
	
		foreach (WheelData wheelinstantiat in m_wheels) {
			
			WheelHit hit = new WheelHit ();
			if (wheelinstantiat.m_collider.GetGroundHit (out hit)) { // ray from the wheel to see the surface below
				// Slip above 3.5 lays a mark of intensity (|slip| - 3.5) * 2, so a slip of 4 gives
				// 1. Passing lastSkidMark joins the mark to the previous one, and -1 ends the
				// trail.
				if (Mathf.Abs (hit.sidewaysSlip) > 3.5f) { // where the road is and whether the wheel is 'slipping' on it
					wheelinstantiat.lastSkidMark = m_skidmarks.AddSkidMark (hit.point, hit.normal, (Mathf.Abs (hit.sidewaysSlip) - 3.5f) * 2, wheelinstantiat.lastSkidMark);
				} else
					wheelinstantiat.lastSkidMark = -1;
			} else
				wheelinstantiat.lastSkidMark = -1;
		}
	}
}

// Plain stand-in for the Unity engine (namespace UnityEngine), not Unity itself: the objects,
// components and frame loop that the game's scripts run on, driven by a host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		public static implicit operator bool( Object _object )
		{
			return _object != null && !_object.m_destroyed;
		}

		//----------------------------------------------------------------------------
		public static Object Instantiate( Object _original )
		{
			// Only a GameObject can be cloned here: any other Object fails the cast, whereas
			// Unity's Instantiate also copies components and assets.
			return ( (GameObject)_original ).Clone( null );
		}

		//----------------------------------------------------------------------------
		public static void Destroy( Object _object, float _delay )
		{
			// Destruction waits until the end of a Step at or after the delay; a destroyed
			// component is only marked dead and stays on its object, while Unity removes it.
			Engine.s_doomed[ _object ] = Time.time + _delay;
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The attribute is accepted and ignored: unlike Unity, no required component is added.
		/// </summary>
		public RequireComponent( Type _type ) {}
	}

	public class GameObject : Object
	{
		public int layer;
		public Transform transform;
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;

		public GameObject( string _name )
		{
			name = _name;
			transform = AddComponent<Transform>();
			Engine.s_objects.Add( this );
		}

		//----------------------------------------------------------------------------
		public bool active
		{
			get { return m_active; }
			set
			{
				// Deactivating calls no OnDisable, unlike Unity; only a change from inactive to
				// active wakes the object.
				bool wake = value && !m_active;
				m_active = value;
				if ( wake )
					Engine.Wake( this );
			}
		}

		//----------------------------------------------------------------------------
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_components.Add( component );
			if ( m_active )
				Engine.Wake( component );
			return component;
		}

		//----------------------------------------------------------------------------
		public Component GetComponent( Type _type )
		{
			return m_components.Find( component => _type.IsInstanceOfType( component ) );
		}

		//----------------------------------------------------------------------------
		public Component GetComponent( string _type_name )
		{
			return m_components.Find( component => component.GetType().Name == _type_name );
		}

		//----------------------------------------------------------------------------
		public void SendMessage( string _method, object _value, SendMessageOptions _options )
		{
			foreach ( Component component in m_components.ToArray() )
				Engine.Call( component, _method, new object[] { _value } );
		}

		//----------------------------------------------------------------------------
		internal GameObject Clone( Transform _parent )
		{
			GameObject clone = new GameObject( _parent == null ? name + "(Clone)" : name );
			clone.layer = layer;
			clone.m_active = m_active;
			clone.transform.position = transform.position;
			clone.transform.forward = transform.forward;
			clone.transform.parent = _parent;
			// Components are copied field by field, so any references they hold still point at the
			// originals, whereas Unity redirects references within the cloned hierarchy to the
			// copies.
			foreach ( Component component in m_components )
				if ( !( component is Transform ) )
					clone.m_components.Add( component.Copy( clone ) );
			foreach ( Transform child in transform )
				child.gameObject.Clone( clone.transform );
			if ( m_active )
				Engine.Wake( clone );
			return clone;
		}
	}

	public class Component : Object
	{
		internal bool m_awake;
		internal bool m_started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent( typeof( ParticleEmitter ) ); } }

		//----------------------------------------------------------------------------
		internal Component Copy( GameObject _owner )
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = _owner;
			copy.m_awake = copy.m_started = false;
			return copy;
		}

		//----------------------------------------------------------------------------
		public Component GetComponent( Type _type )
		{
			return gameObject.GetComponent( _type );
		}

		//----------------------------------------------------------------------------
		public void SendMessage( string _method, object _value, SendMessageOptions _options )
		{
			gameObject.SendMessage( _method, _value, _options );
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		/// <summary>
		/// There is only a world position and a forward vector: with no local transform, moving a
		/// parent leaves its children where they are, unlike Unity.
		/// </summary>
		public Vector3 forward = new Vector3( 0, 0, 1 );
		private Transform m_parent;
		private List<Transform> m_children = new List<Transform>();

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if ( m_parent != null )
					m_parent.m_children.Remove( this );
				m_parent = value;
				if ( value != null )
					value.m_children.Add( this );
			}
		}

		//----------------------------------------------------------------------------
		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine( IEnumerator _routine )
		{
			Engine.StartCoroutine( this, _routine );
		}

		//----------------------------------------------------------------------------
		public void StartCoroutine_Auto( IEnumerator _routine )
		{
			Engine.StartCoroutine( this, _routine );
		}
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds( float _seconds )
		{
			m_seconds = _seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields that the host may set, defaulting to 1024 by 768; in Unity they
		/// are read-only.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		internal static List<string> s_keys = new List<string>();
		internal static List<Vector2> s_touches = new List<Vector2>();
		internal static Vector2? s_click;

		public static int touchCount { get { return s_touches.Count; } }

		//----------------------------------------------------------------------------
		public static bool GetKeyDown( string _name )
		{
			return s_keys.Contains( _name );
		}

		//----------------------------------------------------------------------------
		public static bool GetKeyDown( KeyCode _key )
		{
			return GetKeyDown( _key.ToString() );
		}

		//----------------------------------------------------------------------------
		public static Touch GetTouch( int _index )
		{
			return new Touch { fingerId = _index, position = s_touches[ _index ] };
		}
	}

	/// <summary>
	/// The host's side of the frame loop that Unity runs: NewScene, then one Step a frame.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static Dictionary<Object, float> s_doomed = new Dictionary<Object, float>();
		private static List<Routine> s_routines = new List<Routine>();
		private static bool s_loading;
		private static int s_frame;

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wake_time;
			public int frame;
		}

		//----------------------------------------------------------------------------
		// Objects made until the first Step belong to the scene: they wake when it loads.
		public static void NewScene()
		{
			s_objects.Clear();
			s_doomed.Clear();
			s_routines.Clear();
			s_loading = true;
			Time.time = 0;
			GUI.enabled = true;
			GUI.s_drawn.Clear();
		}

		//----------------------------------------------------------------------------
		// Input items: a key name ("UpArrow", "joystick button 0"), "touch:X,Y" or "click:X,Y".
		public static void Step( float _delta, params string[] _input )
		{
			Input.s_keys.Clear();
			Input.s_touches.Clear();
			Input.s_click = null;
			foreach ( string item in _input )
			{
				string[] parts = item.Split( ':', ',' );
				if ( parts.Length != 3 )
				{
					Input.s_keys.Add( item );
					continue;
				}
				Vector2 point = new Vector2( float.Parse( parts[ 1 ], CultureInfo.InvariantCulture ), float.Parse( parts[ 2 ], CultureInfo.InvariantCulture ) );
				if ( parts[ 0 ] == "touch" )
					Input.s_touches.Add( point );
				else
					Input.s_click = point;
			}
			Time.deltaTime = _delta;
			Time.time += _delta;
			++s_frame;
			if ( s_loading )
			{
				s_loading = false;
				foreach ( GameObject game_object in s_objects.ToArray() )
					if ( game_object.m_active )
						Wake( game_object );
				Each( "OnLevelWasLoaded", 0 );
			}
			foreach ( Component component in Live() )
				if ( !component.m_started && component && component.gameObject.m_active )
				{
					component.m_started = true;
					Call( component, "Start", null );
				}
			Each( "Update" );
			foreach ( Routine routine in s_routines.ToArray() )
				if ( !routine.owner )
					s_routines.Remove( routine );
				else if ( routine.owner.gameObject.m_active && routine.frame < s_frame && Time.time >= routine.wake_time && !Advance( routine ) )
					s_routines.Remove( routine );
			Each( "LateUpdate" );
			GUI.s_drawn.Clear();
			// OnGUI runs once a frame with no event; Unity calls it for each GUI event, at least
			// for layout and for repaint.
			Each( "OnGUI" );
			foreach ( KeyValuePair<Object, float> doomed in new List<KeyValuePair<Object, float>>( s_doomed ) )
				if ( doomed.Value <= Time.time )
				{
					s_doomed.Remove( doomed.Key );
					Kill( doomed.Key );
				}
		}

		//----------------------------------------------------------------------------
		internal static void Wake( GameObject _game_object )
		{
			foreach ( Component component in _game_object.m_components.ToArray() )
				Wake( component );
		}

		//----------------------------------------------------------------------------
		internal static void Wake( Component _component )
		{
			if ( s_loading )
				return;
			if ( !_component.m_awake )
			{
				_component.m_awake = true;
				Call( _component, "Awake", null );
			}
			Call( _component, "OnEnable", null );
		}

		//----------------------------------------------------------------------------
		internal static void Call( Object _target, string _method, object[] _args )
		{
			MethodInfo method = _target.GetType().GetMethod( _method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance );
			if ( method != null )
				method.Invoke( _target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : _args, null );
		}

		//----------------------------------------------------------------------------
		internal static void StartCoroutine( MonoBehaviour _owner, IEnumerator _body )
		{
			Routine routine = new Routine { owner = _owner, body = _body };
			if ( Advance( routine ) )
				s_routines.Add( routine );
		}

		//----------------------------------------------------------------------------
		private static bool Advance( Routine _routine )
		{
			if ( !_routine.body.MoveNext() )
				return false;
			WaitForSeconds wait = _routine.body.Current as WaitForSeconds;
			_routine.wake_time = wait == null ? 0 : Time.time + wait.m_seconds;
			_routine.frame = s_frame;
			return true;
		}

		//----------------------------------------------------------------------------
		private static List<Component> Live()
		{
			List<Component> components = new List<Component>();
			foreach ( GameObject game_object in s_objects )
				if ( game_object.m_active )
					components.AddRange( game_object.m_components );
			return components;
		}

		//----------------------------------------------------------------------------
		private static void Each( string _method, params object[] _args )
		{
			foreach ( Component component in Live() )
				if ( component && component.gameObject.m_active )
					Call( component, _method, _args );
		}

		//----------------------------------------------------------------------------
		private static void Kill( Object _object )
		{
			_object.m_destroyed = true;
			GameObject game_object = _object as GameObject;
			if ( game_object == null )
				return;
			s_objects.Remove( game_object );
			foreach ( Component component in game_object.m_components )
				component.m_destroyed = true;
			foreach ( Transform child in game_object.transform )
				Kill( child.gameObject );
		}
	}
}

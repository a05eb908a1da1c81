// Plain stand-in for Unity's maths, legacy particles and physics (namespace UnityEngine), not Unity
// itself: vectors, rects, Mathf, Random, particle data without rendering, and ray casts at spheres.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float _x, float _y )
		{
			x = _x;
			y = _y;
		}

		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt( sqrMagnitude ); } }

		public static Vector2 operator +( Vector2 _a, Vector2 _b ) { return new Vector2( _a.x + _b.x, _a.y + _b.y ); }
		public static Vector2 operator -( Vector2 _a, Vector2 _b ) { return new Vector2( _a.x - _b.x, _a.y - _b.y ); }
		public static Vector2 operator *( Vector2 _a, float _f ) { return new Vector2( _a.x * _f, _a.y * _f ); }
		public static Vector2 operator /( Vector2 _a, float _f ) { return new Vector2( _a.x / _f, _a.y / _f ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float _x, float _y, float _z )
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public float magnitude { get { return (float)Math.Sqrt( Dot( this, this ) ); } }
		/// <summary>
		/// A zero vector divides by zero here and gives NaN components, while Unity's normalized
		/// returns the zero vector.
		/// </summary>
		public Vector3 normalized { get { return this * ( 1.0f / magnitude ); } }

		public static float Dot( Vector3 _a, Vector3 _b ) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
		public static Vector3 operator +( Vector3 _a, Vector3 _b ) { return new Vector3( _a.x + _b.x, _a.y + _b.y, _a.z + _b.z ); }
		public static Vector3 operator -( Vector3 _a, Vector3 _b ) { return new Vector3( _a.x - _b.x, _a.y - _b.y, _a.z - _b.z ); }
		public static Vector3 operator -( Vector3 _a ) { return _a * -1; }
		public static Vector3 operator *( Vector3 _a, float _f ) { return new Vector3( _a.x * _f, _a.y * _f, _a.z * _f ); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float _x, float _y, float _width, float _height )
		{
			x = _x;
			y = _y;
			width = _width;
			height = _height;
		}

		public bool Contains( Vector2 _point )
		{
			return _point.x >= x && _point.x < x + width && _point.y >= y && _point.y < y + height;
		}
	}

	public static class Mathf
	{
		// With _max below _min the result is _min.
		public static int Clamp( int _value, int _min, int _max ) { return Math.Max( _min, Math.Min( _max, _value ) ); }
		public static float Min( float _a, float _b ) { return Math.Min( _a, _b ); }
		public static float Max( float _a, float _b ) { return Math.Max( _a, _b ); }
		public static int Max( int _a, int _b ) { return Math.Max( _a, _b ); }
		public static float Abs( float _f ) { return Math.Abs( _f ); }
		public static float Sign( float _f ) { return _f >= 0 ? 1 : -1; }
		public static float Repeat( float _t, float _length ) { return _t - (float)Math.Floor( _t / _length ) * _length; }
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>
		/// Reseeds System.Random, so a seed gives a repeatable sequence but not Unity's numbers.
		/// </summary>
		public static int seed { set { s_random = new System.Random( value ); } }

		// _max is excluded.
		public static int Range( int _min, int _max ) { return s_random.Next( _min, _max ); }
	}

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
	}

	public class ParticleEmitter : Component
	{
		public float maxSize;
		public Particle[] particles = new Particle[ 0 ];

		public void Emit( int _count )
		{
			// Only appends default particles with every field zero; Unity places new particles by
			// the emitter's settings.
			Array.Resize( ref particles, particles.Length + _count );
		}
	}

	public class ParticleRenderer : Component
	{
		public float lengthScale = 1;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;

		public bool HitTest( Vector2 _point )
		{
			return pixelInset.Contains( _point );
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		// The nearest sphere of an active object whose layer is in the mask, within the distance.
		public static bool Raycast( Ray _ray, out RaycastHit _hit, float _distance, int _layer_mask )
		{
			_hit = new RaycastHit { distance = _distance };
			bool found = false;
			foreach ( GameObject game_object in Engine.s_objects )
			{
				// Only SphereCollider objects can be hit and only the distance comes back, where
				// Unity tests every collider and fills the whole hit.
				SphereCollider sphere = (SphereCollider)game_object.GetComponent( typeof( SphereCollider ) );
				if ( !sphere || !game_object.active || ( _layer_mask & ( 1 << game_object.layer ) ) == 0 )
					continue;
				Vector3 to_center = game_object.transform.position - _ray.origin;
				float along = Vector3.Dot( to_center, _ray.direction );
				float inside = along * along - Vector3.Dot( to_center, to_center ) + sphere.radius * sphere.radius;
				float distance = along - (float)Math.Sqrt( inside );
				if ( inside < 0 || distance < 0 || distance > _hit.distance )
					continue;
				_hit.distance = distance;
				found = true;
			}
			return found;
		}
	}
}

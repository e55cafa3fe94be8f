using UnityEngine;

namespace Weltafen
{
	public class VsTimer
	{
		protected float m_f_starting_time;
		protected float m_f_elapsed_time;

		public float ElapsedTime { get { return m_f_elapsed_time; } }

		public virtual void Start()
		{
			m_f_starting_time = Time.time;
			// Start resets elapsed time; Pause and End add the span since the last Start or
			// Resume.
			m_f_elapsed_time = 0.0f; 
		}

		public virtual void Pause()
		{
			// Calling Pause twice without Resume counts the same span twice.
			m_f_elapsed_time += (Time.time - m_f_starting_time);
		}

		public virtual void Resume()
		{
			m_f_starting_time = Time.time;
		}

		public virtual void End()
		{
			m_f_elapsed_time += (Time.time - m_f_starting_time);
		}
	}
}

/*
 * Animates a decorative result-screen block in two independent loops. Every few seconds it sets a
 * random float "kind" on the Animator of its child "eye". Between pauses the nested Jump class
 * moves the block up and back down to the y recorded in Start.
 */
using System;
using UnityEngine;

public class ResultBlock : MonoBehaviour
{
	public class Jump
	{
		private float m_Acceleration = -20f;
		private float m_StartVelocity = 40f;
		private float m_Base;
		private float m_Time;
		private bool m_IsEnd;

		public Jump()
		{
		}

		public void Init(float posBase)
		{
			m_Base = posBase;
			SetJump();
		}

		public void SetJump()
		{
			m_Time = 0;
			m_IsEnd = false;
		}

		public bool IsEnd()
		{
			return m_IsEnd;
		}

		public float GetBase()
		{
			return m_Base;
		}

		public float Update()
		{
			if (m_IsEnd)
			{
				return m_Base;
			}
			m_Time += Time.deltaTime * 6f;
			// Height is 40t − 10t². It peaks at t=2, 40 units up, and goes negative after t=4,
			// which is about 0.67 s of real time at the 6× rate.
			var ret = (m_StartVelocity * m_Time) + (0.5f * m_Acceleration * Mathf.Pow(m_Time, 2f));
			if (0f > ret)
			{
				m_IsEnd = true;
				return m_Base;
			}
			return m_Base + ret;
		}
	}

	private Jump m_Jump = new Jump();
	private float m_AniKind;
	private float m_AniKeepTime;
	private Animator m_Animator_Eye;
	private float m_JumpWaitTime;

	void Awake()
	{
		m_Animator_Eye = transform.FindChild("eye").GetComponent<Animator>();
		m_AniKind = UnityEngine.Random.Range(0f, 5f);
		m_Animator_Eye.SetFloat("kind", m_AniKind);
		m_AniKeepTime = UnityEngine.Random.Range(0f, 10f);
	}

	void Start()
	{
		m_Jump.Init(this.transform.localPosition.y);
		m_JumpWaitTime = UnityEngine.Random.Range(0f, 3f);
	}
	
	void Update()
	{
		m_AniKeepTime -= Time.deltaTime;
		if (0f > m_AniKeepTime)
		{
			m_AniKind = UnityEngine.Random.Range(0f, 5f);
			m_Animator_Eye.SetFloat("kind", m_AniKind);
			// A kind above 4 holds for up to 15 s, and any other kind for up to 5 s.
			if (4f < m_AniKind)
			{
				m_AniKeepTime = UnityEngine.Random.Range(0f, 15f);
			}
			else
			{
				m_AniKeepTime = UnityEngine.Random.Range(0f, 5f);
			}
		}

		if (0f < m_JumpWaitTime)
		{
			m_JumpWaitTime -= Time.deltaTime;
			return;
		}

		// The landing frame only rearms the jump and starts a new 0–3 s wait, so the block does
		// not move that frame.
		if (m_Jump.IsEnd())
		{
			m_Jump.SetJump();
			m_JumpWaitTime = UnityEngine.Random.Range(0f, 3f);
		}
		else
		{
			Vector3 pos = this.transform.localPosition;
			pos.y = m_Jump.Update();
			this.transform.localPosition = pos;
		}
	}
}

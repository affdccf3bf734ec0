/*
 * Adds a UISpriteAnimation to m_gameObject at start and copies the prefix, frame rate and loop
 * setting into it. A non-looping animation is paused, then replayed once every playOnceAfterTime
 * seconds after waiting delayTimeAfterStart first. FixedUpdate counts time and raises
 * m_bNeedPlayOnce, and a later tick calls Play once the previous run has stopped.
 */
using UnityEngine;

public class IG_AnimationAtlas : MonoBehaviour {

	public GameObject m_gameObject;

	public int framesPerSecond = 30;
	public string namePrefix = string.Empty;

	public int playOnceAfterTime; //每隔多久播動畫
	public int delayTimeAfterStart; //第一次播的延遲時間

	public bool loop = false;

	private UISpriteAnimation m_AnimationScript;

	private bool m_bNeedPlayOnce = false;
	private bool m_bFirstPlay = true;
	private double m_dPassTime = 0;

	// Use this for initialization
	void Start ()
	{
		if(m_gameObject != null)
		{
			m_gameObject.AddComponent<UISpriteAnimation>();
			m_AnimationScript = m_gameObject.GetComponent<UISpriteAnimation>();
			m_AnimationScript.namePrefix = namePrefix;
			m_AnimationScript.loop = loop;
			m_AnimationScript.framesPerSecond = framesPerSecond;

			if(m_AnimationScript.loop || delayTimeAfterStart == 0)
				m_bFirstPlay = false;

			if(!m_AnimationScript.loop)
			{
				m_AnimationScript.Pause();
			}

			// With no start delay the first play is queued immediately, and the interval timer
			// starts after Play is called.
			if(!m_AnimationScript.loop && playOnceAfterTime > 0 && delayTimeAfterStart == 0)
				m_bNeedPlayOnce = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void FixedUpdate()
	{
		if(m_gameObject != null && !m_AnimationScript.loop)
		{
			if(playOnceAfterTime > 0)
			{
				if(m_bNeedPlayOnce)
				{
					if(!m_AnimationScript.isPlaying)
					{
						m_AnimationScript.Play();
						m_bNeedPlayOnce = false;
					}
				}
				else
				{
					// The timer stands still while a queued play waits for the previous run to
					// finish; with playOnceAfterTime 3, replays start about 3 seconds apart.
					m_dPassTime += Time.deltaTime;

					if(m_bFirstPlay)
					{
						if(m_dPassTime >= delayTimeAfterStart)
						{
							m_dPassTime = 0;
							m_bNeedPlayOnce = true;
							m_bFirstPlay = false;
						}
					}
					else
					{
						if(m_dPassTime >= playOnceAfterTime)
						{
							m_dPassTime = 0;
							m_bNeedPlayOnce = true;
						}
					}
				}
			}
		}
	}
}

/*
 * Plays the music clips in an endless cycle: three seconds of silence, a fade-in, and a fade-out
 * that starts two seconds before the clip ends. It then picks a random next clip, possibly the
 * same one.
 */
using UnityEngine;

public class cMusicManager : MonoBehaviour
{
	public AudioClip[] m_music;
	
	private int m_curTrack = 0;
	private AudioSource m_asource;
	private int m_mode = 0; //0 - перерыв, 1 - звук нарастет,
							// 2 - тише, пока не закончится
	private float m_modeTime = 0f;
	private float m_baseVolume = 1f;
	
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		
		m_asource = GetComponent<AudioSource>();
	}
	
	void Update()
	{
		if (m_baseVolume != cGlobal.m_musicVolume)
		{
			m_baseVolume = cGlobal.m_musicVolume;
			m_asource.volume = m_baseVolume;
		}
		
		if (m_mode == 0)
		{
			if ( m_asource.isPlaying == true)
			{
				m_asource.Stop();
			}
			m_modeTime += Time.deltaTime;
			if (m_modeTime > 3f)
			{
				m_mode = 1;
				m_modeTime = 0f;
				m_asource.volume = 0f;
				m_asource.clip = m_music[m_curTrack];
				m_asource.Play();
			}
		}
		else if (m_mode == 1)
		{
			// Fades at 0.5 per second, so reaching or leaving a base volume of 1 takes two
			// seconds.
			m_asource.volume+=Time.deltaTime * 0.5f;
			if (m_asource.volume > m_baseVolume)
			{
				m_asource.volume = m_baseVolume;
			}
			m_modeTime += Time.deltaTime;
			if (m_modeTime >= m_music[m_curTrack].length - 2f)
			{
				m_mode = 2;
				m_modeTime = 0f;
			}
	   }
		else if (m_mode == 2)
		{
			m_asource.volume-=Time.deltaTime * 0.5f;
			if (m_asource.volume <= 0)
			{
				m_asource.volume = 0f;
				m_asource.Stop();
				// m_music must not be empty. The first pass always plays index 0.
				m_curTrack = UnityEngine.Random.Range(0, m_music.Length);
				m_mode = 0;
				m_modeTime = 0f;
			}
		}
	}
}

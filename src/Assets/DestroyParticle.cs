using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
	private ParticleSystem thisParticleSystem;
	
    // Start is called before the first frame update
    void Start()
    {
    	thisParticleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
    	// Looping systems keep playing, so this object lives until something stops them.
    	if (thisParticleSystem.isPlaying) {return;}
		Destroy(gameObject);
    }
}

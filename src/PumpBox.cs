/*
 * Pops the box on a mouse click or a ray hit. It pops only once: it jumps to 1.3 scale, stops any
 * animation, spawns GoodDia or BadDia at the Pumppos child with a launch velocity, and plays
 * Sound. FixedUpdate then shrinks it until its x scale reaches ScaleEnd.x.
 */
using UnityEngine;

public class PumpBox : MonoBehaviour {

    public ParticleSystem Glow;
    public Vector3 ScaleEnd;
    public float speedScale;
    public float speedParticle;
    int Shrinking;
    public Vector3 AddForce;
    public Vector3 AddRotation;
    public AudioClip Sound;
    Transform Pumppos;
    public GameObject GoodDia;
    public GameObject BadDia;
    public Vector3 ObjForce;
    bool CanPop = true;
    void Awake()
    {
        // The Inspector value is overwritten with a step fixed from the frame delta at wake.
        speedScale = 3 * Time.deltaTime;
        Pumppos = this.transform.FindChild("Pumppos");
    }

	void OnMouseDown() {
        Pop();
	}

    public void OnRayCast()
    {
        Pop();
    }

    void Pop()
    {
        // CanPop is cleared on the first pop, so later clicks and ray hits do nothing.
        if (CanPop == true)
        {
            CanPop = false;
            this.gameObject.transform.localScale = Vector3.one * 1.3f;
            Shrinking = 1;

            if (this.gameObject.GetComponent<Animation>())
            {
                this.gameObject.GetComponent<Animation>().Stop();
            }
            GameObject dia;

            // Range(0, 100) on ints yields 0 to 99, so 51 to 99, which is 49 of 100 values, gives
            // GoodDia.
            if (Random.Range(0, 100) > 50)
            {
                dia = Instantiate(GoodDia) as GameObject;
            }
            else
            {
                dia = Instantiate(BadDia) as GameObject;
            }

            dia.transform.position = Pumppos.position;
            dia.transform.eulerAngles = new Vector3(-90, 45, 0);
            dia.GetComponent<Rigidbody>().isKinematic = false;
            dia.GetComponent<Rigidbody>().AddForce(ObjForce, ForceMode.VelocityChange);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(Sound);

        }
        
    }

	void FixedUpdate () {
	if (Shrinking == 1)
    {
        // Only x is checked, so the last step can end slightly below ScaleEnd.x.
        if (this.gameObject.transform.localScale.x > ScaleEnd.x)
        {
           
            this.gameObject.transform.localScale -= Vector3.one * speedScale;
        }
    }
	}
}

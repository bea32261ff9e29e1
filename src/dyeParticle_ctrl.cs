/*
 * Scrolls the dye rail material's texture along x at comeChaire units per second, while y stays
 * pinned at 1. For example, comeChair runs it at 0.5, so two seconds shift the offset by 1;
 * sendChair reverses it and stopChair freezes it. The other two methods stop and play the particle
 * system.
 */
using UnityEngine;

public class dyeParticle_ctrl : MonoBehaviour
{
    public ParticleSystem partSystem;

    public Material mat_dye_rail;

    public float comeChaire = 0;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(comeChaire != 0){
            mat_dye_rail.SetTextureOffset("_MainTex",new Vector2(mat_dye_rail.GetTextureOffset("_MainTex").x + comeChaire*Time.deltaTime,1f));
        }
    }

    public void comeChair(){
        comeChaire = 0.5f;
    }
    public void sendChair(){
        comeChaire = -0.5f;
    }
    public void stopChair(){
        comeChaire = 0;
    }

    public void StopEmitt(){
        partSystem.Stop();
    }

    public void StartEmmit(){
        partSystem.Play();
    }
}

/*
 * At start, restyles the attached particle system for the current currency theme. It uses either a
 * 2D material, or mesh rendering with the theme's mesh and 3D material. It can also set a gravity
 * modifier based on the currency type.
 */
using UnityEngine;

public class VariableGameBasedParticle : MonoBehaviour
{
    public enum E_PARTICLE_TYPE
    {
        _2D,
        _3D
    }
    
    public E_PARTICLE_TYPE particleType;
    
    
    public bool affectParticleGravity;
    public float coinGravity;
    public float cashGravity;
	
	void Start ()
    {
        ParticleSystem ps = transform.GetComponent<ParticleSystem>();
        
        switch(particleType)
        {
            case VariableGameBasedParticle.E_PARTICLE_TYPE._2D:
                ps.renderer.sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetParticleMaterial2D();
                break;
            case VariableGameBasedParticle.E_PARTICLE_TYPE._3D:
                // 3D particles switch the renderer to mesh mode, so each particle is drawn as the
                // theme's mesh.
                ParticleSystemRenderer psr = transform.GetComponent<ParticleSystemRenderer>();
                psr.renderMode = ParticleSystemRenderMode.Mesh;
                psr.mesh = App.Configuration.storeConfig.CurrencyTheme.GetParticleMesh();
                ps.renderer.sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetParticleMaterial3D();
                break;
        }
        
        if(affectParticleGravity)
        {
            // Credits, Coins, Chips and GoldChips use coinGravity, and Cash uses cashGravity. Any
            // other currency type leaves the gravity modifier as set on the component.
            switch(App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType)
            {
                case StoreCurrencySprites.Credits:
                case StoreCurrencySprites.Coins:
                case StoreCurrencySprites.Chips:
                case StoreCurrencySprites.GoldChips:
                    ps.gravityModifier = coinGravity;
                    break;
                case StoreCurrencySprites.Cash:
                    ps.gravityModifier = cashGravity;
                    break;
            }
        }
	}
}

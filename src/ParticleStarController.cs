/*
 * Configures and starts a particle system on a given object from parameters. It adds the system if
 * absent and stops it, then rewrites the main, emission and shape modules. Last it sets renderer
 * sorting and material and plays the system.
 */
using UnityEngine;

public class ParticleStarController : MonoBehaviour
{
	public void SetStar(GameObject mGameObj, bool isloop, bool playOnAwake, int maxParticleNumber, float gravity, float maxStartSize, float duringTime, Vector2 speed, Vector2 showArea)
	{
		if (mGameObj.GetComponent<ParticleSystem> () == null)
			mGameObj.AddComponent<ParticleSystem> ();

		ParticleSystem particle = mGameObj.GetComponent<ParticleSystem> ();
		ParticleSystem.MainModule mainModule = particle.main;
		// Stopping first allows settings such as duration to change, which Unity rejects while the
		// system plays.
		particle.Stop ();

		mainModule.loop = isloop;

		// Prewarm is set only for looping systems; a non-looping one keeps its prior prewarm
		// value.
		if (isloop) mainModule.prewarm = true;

		mainModule.playOnAwake = playOnAwake;
		mainModule.duration = duringTime;
		//gravityModifier = 加到例子系统上的定义重力值及方向的曲线；
		mainModule.gravityModifier = gravity;
		//startLifetime = 缩放粒子发射时存活的时间；
		mainModule.startLifetime = new ParticleSystem.MinMaxCurve(speed.x / 2, speed.x);
		//startSpeed = 粒子初速曲线；
		mainModule.startSpeed = speed.y;
		mainModule.startRotation = new ParticleSystem.MinMaxCurve (20, 180);
		mainModule.startColor = new ParticleSystem.MinMaxGradient
		{
			mode = ParticleSystemGradientMode.TwoColors,
			colorMin = new Color(1f, 1f, 1f, 0.2f),
			colorMax = new Color(1f, 1f, 1f, 1f)
		};
		//startSize = 粒子大小曲线；
		mainModule.startSize = new ParticleSystem.MinMaxCurve(0.1f, maxStartSize);

		mainModule.maxParticles = maxParticleNumber;
		// Renderer and material settings go to this component's own object, not to mGameObj.
		GetComponent<ParticleSystemRenderer> ().sortingLayerName = "UI2";
		GetComponent<ParticleSystemRenderer> ().sortingOrder = 3;

		Material mat = Resources.Load<Material>("Texture/ParticleStarMetail");
		GetComponent<Renderer> ().material = mat;

		//发射类型
		ParticleSystem.EmissionModule mEmission = particle.emission;
		// Emits 90% of the particle cap per second, e.g. a maxParticleNumber of 100 gives 90 per
		// second.
		mEmission.rateOverTime = maxParticleNumber * 0.9f;

		ParticleSystem.ShapeModule shapeModule = particle.shape;
		shapeModule.angle = showArea.x;
		shapeModule.radius= showArea.y;

		if (mGameObj.GetComponent<ParticleSystem> () != null)
			mGameObj.GetComponent<ParticleSystem> ().Play ();
	}

	public void Reset(GameObject obj)
	{
		if (obj.GetComponent<ParticleSystem> () != null)
			obj.GetComponent<ParticleSystem> ().Clear ();
	}
}

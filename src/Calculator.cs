/*
 * Each frame takes the plane's position as the target and runs a full proportional-navigation
 * engagement from the current missile position until the range stops closing, then draws the
 * rocket where that run ends. Start loads the parameters saved by the start screen. rm1 and rm2
 * persist between frames, so each run starts from the previous run's end point.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Calculator : MonoBehaviour
{
    //test variables
    public double vm, vt, xnt, hedeg, xnp, rm1, rm2, rt1, rt2, beta, vt1, vt2, he, t, s, rtm1, rtm2, rtm, xlam, xlead, thet, vm1, vm2, vtm1, vtm2, vc, betaold, rt1old, rt2old, rm1old, rm2old, vm1old, vm2old, betad, am1, am2, xlamd, xnc, h;
    //Game Obejcts
    public GameObject plane;
    public GameObject rocket;
    // Start is called before the first frame update
    void Start()
    {
        vm = PlayerPrefs.GetFloat("vm");
        vt = PlayerPrefs.GetFloat("vt");
        xnt = PlayerPrefs.GetFloat("xnt");
        xnp = PlayerPrefs.GetFloat("xnp");
        hedeg = PlayerPrefs.GetFloat("hedeg");
        rt1 = PlayerPrefs.GetFloat("rt1");
        rt2 = PlayerPrefs.GetFloat("rt2");
        rm1 = PlayerPrefs.GetFloat("rm1");
        rm2 = PlayerPrefs.GetFloat("rm2");
        plane.transform.position = new Vector3((float)rt1, (float)rt2, 0);
        rocket.transform.position = new Vector3((float)rm1, (float)rm2, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // The integration also moves rt1 and rt2, so they are reloaded from the plane before every
        // run.
        rt1 = plane.transform.position.x;
        rt2 = plane.transform.position.y;
        calcLocation();
        rocket.transform.position = new Vector3((float)rm1, (float)rm2, 0);
    }
    // creates a simulaiton of the missile and target collisions
    private void calcLocation(){
        beta = 0;
        vt1 = -vt*Math.Cos(beta);
		vt2 = vt*Math.Sin(beta);
        // Converts degrees to radians, since 57.3 ≈ 180/π.
        he = hedeg/57.3;
        t = 0;
        s = 0;
        rtm1 = rt1 - rm1;
        rtm2 = rt2 - rm2;
        rtm = Math.Sqrt(rtm1*rtm1 + rtm2*rtm2);
        xlam = Math.Atan2(rtm2,rtm1);
        // Lead angle that puts the missile on a collision course. For example, vt=1000, vm=3000
        // and beta+xlam=π/2 give asin(1/3) ≈ 0.34 rad; Asin returns NaN once vt·sin exceeds vm.
        xlead = Math.Asin(vt*Math.Sin(beta+xlam)/vm);
        thet = xlam+xlead;
        vm1 = vm*Math.Cos(thet+he);
        vm2 = vm*Math.Sin(thet+he);
        vtm1 = vt1-vm1;
        vtm2 = vt2-vm2;
        vc = -(rtm1*vtm1 + rtm2*vtm2)/rtm;
        // Loops until closing velocity turns negative, which is closest approach; inside 1000
        // units of range the step shrinks to 0.0002.
        while(vc >= 0){
            if(rtm < 1000){
                h = 0.0002;
			}
			else{
				h = 0.01;
			}
			betaold = beta;
			rt1old = rt1;
			rt2old = rt2;
			rm1old = rm1;
			rm2old = rm2;
			vm1old = vm1;
			vm2old = vm2;
			// Two-pass second-order Runge-Kutta: pass 1 takes an Euler step, and pass 2 averages
			// the saved start values with an Euler step that uses derivatives recomputed at the
			// predicted point.
			for(int i = 1; i <= 2; i++){
				if(i == 1){
					beta = beta + h*betad;
					rt1 = rt1 + h*vt1;
					rt2 = rt2 + h*vt2;
					rm1 = rm1 + h*vm1;
					rm2 = rm2 + h*vm2;
					vm1 = vm1 + h*am1;
					vm2 = vm2 + h*am2;
					t = t + h;
				}
				else{
					beta = .5*(betaold+beta+h*betad);
					rt1 = .5*(rt1old+rt1+h*vt1);
					rt2 = .5*(rt2old+rt2+h*vt2);
					rm1 = .5*(rm1old+rm1+h*vm1);
					rm2 = .5*(rm2old+rm2+h*vm2);
					vm1 = .5*(vm1old+vm1+h*am1);
					vm2 = .5*(vm2old+vm2+h*am2);
					s = s + h;
					if(s >= .09999){
						s = 0;
					}
				}
				rtm1 = rt1-rm1;
				rtm2 = rt2-rm2;
				rtm = Math.Sqrt(rtm1*rtm1 + rtm2*rtm2);
				vtm1 = vt1 - vm1;
				vtm2 = vt2 - vm2;
				vc = -(rtm1*vtm1 + rtm2*vtm2)/rtm;
				xlam = Math.Atan2(rtm2,rtm1);
				// Line-of-sight rate from the cross product over range squared; rtm=(1000,0) with
				// vtm=(0,100) gives 0.1 rad/s.
				xlamd = (rtm1*vtm2-rtm2*vtm1)/(rtm*rtm);
				xnc = xnp*vc*xlamd;
				am1 = -xnc*Math.Sin(xlam);
				am2 = xnc*Math.Cos(xlam);
				vt1 = -vt*Math.Cos(beta);
				vt2 = vt*Math.Sin(beta);
				betad = xnt/vt;
			}
        }
    }
}

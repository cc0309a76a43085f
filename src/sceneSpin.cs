/*
 * Scrolls five floor plates toward negative z and recycles each plate that reaches z -9 to nine
 * units past the plate marked farthest, refilling it with random barriers. plateSpin is called
 * from outside; each call moves every plate and raises the speed. Barriers are parented to their
 * plate, so they move with it and are found by parent when removed.
 */
using System;
using UnityEngine;

public class sceneSpin: MonoBehaviour {
	private float finalPlateZ;
	public Transform[] Plate=new Transform[5];
	public Transform[] barrierList=new Transform[5];
	public float plateSpeed=0.0001f;
	/// <summary>
	/// Index of the plate farthest ahead. A recycled plate is placed 9 past it, then the index
	/// steps 0 to 4 and wraps.
	/// </summary>
	private int finalPlate=4;
	private int barrierCount=1;
	/// <summary>
	/// Only plates 3 and 4 get barriers at start.
	/// </summary>
	void Start(){for (int i=3;i<5;i++)barrierSet(Plate[i]);}
	public void plateSpin(){
		for (int i=0;i<5;i++) {
			Vector3 tempCast=Plate[i].position;
			if(tempCast.z<=-9){
				finalPlateZ=Plate[finalPlate].position.z+9;
				Plate[i].position=new Vector3(0,0,finalPlateZ);
				barrierDestroy(Plate[i]);
				barrierSet(Plate[i]);
				if (finalPlate!=4) finalPlate++;
				else finalPlate=0;
		}
			Plate[i].Translate(Vector3.back*Time.fixedDeltaTime*plateSpeed);
	}plateSpeed+=Time.fixedDeltaTime*0.01f;}
	void barrierSet(Transform createCast){
		barrierCount=UnityEngine.Random.Range(0,100);
		Transform tempBarrier;
		Vector3 position;

		// lane 0-2 is x = -1, 0 or 1.
		int lane=UnityEngine.Random.Range(0,3);


		// A roll of 0-99 gives no barrier 10%, one 40%, two 40% and three 10% of the time. The
		// field then holds the count.
		if (barrierCount<10) 
			barrierCount=0; //no barrier
		else if (barrierCount<50) 
			barrierCount=1;
		else if (barrierCount<90) 
			barrierCount=2;
		else 
			barrierCount=3;
		switch (barrierCount){
		case 0:
			break;
		case 1:
			position=new Vector3(-1+lane,0.5f,createCast.position.z);
			tempBarrier=Instantiate(barrierList[0],position,createCast.rotation) as Transform;
			tempBarrier.parent=createCast;
			tempBarrier.gameObject.SetActive(true);
			break;
		case 2:
			position=new Vector3(-1+lane,0.5f,createCast.position.z);
			tempBarrier=Instantiate(barrierList[0],position,createCast.rotation) as Transform;
			tempBarrier.parent=createCast;
			tempBarrier.gameObject.SetActive(true);
			// The second barrier goes one lane right, or to x -1 when the first is at x 1, so the
			// two never share a lane. Lane 1 gives x 0 and 1.
			if (lane!=2) 
				position=new Vector3(lane,0.5f,createCast.position.z);
			else
				position=new Vector3(-1,0.5f,createCast.position.z);
			tempBarrier=Instantiate(barrierList[0],position,createCast.rotation) as Transform;
			tempBarrier.parent=createCast;
			tempBarrier.gameObject.SetActive(true);
			break;
		case 3:
			for (int i=0;i<3;i++){
			tempBarrier=Instantiate(barrierList[0],new Vector3(-1+i,0.5f,createCast.position.z),createCast.rotation) as Transform;
			tempBarrier.parent=createCast;
			tempBarrier.gameObject.SetActive(true);}
			break;}
	}
	void barrierDestroy(Transform destroyCast){
		// Scans every Transform in the scene and destroys only direct children of this plate.
		Transform[] cast=FindObjectsOfType(typeof(Transform)) as Transform[];
		foreach(Transform check in cast){
			if (check.parent==destroyCast)
				Destroy(check.gameObject);
		}
	}
}

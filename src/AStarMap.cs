/*
 * Models a hexagonal board of map_h rows by map_w columns in cube coordinates. Each cell is keyed
 * by row*map_w+column and stores its cube and the id of the hero on it, with 0 meaning empty.
 * InitMapConfig must run first, because every lookup reads the dictionary it builds.
 * moveStepByAStar combines cube distance, bounds and ownership to pick one free neighbouring cell
 * toward a target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SLua;

public class MapCellData
{
    public Vector3Int cube;
    public int heroid;
}

[CustomLuaClass]
public class AStarMap
{
    Vector3Int[] checkList1 = new Vector3Int[] { new Vector3Int(-1, 0, 1), new Vector3Int(-1, 1, 0), new Vector3Int(0, -1, 1), new Vector3Int(0, 1, -1), new Vector3Int(1, -1, 0), new Vector3Int(1, 0, -1) };
    Vector3Int[] checkList2 = new Vector3Int[] { new Vector3Int(1, 0, -1), new Vector3Int(0, 1, -1), new Vector3Int(1, -1, 0), new Vector3Int(-1, 1, 0), new Vector3Int(0, -1, 1), new Vector3Int(-1, 0, 1) };

    Dictionary<int, MapCellData> _dicMapConfig;
    int map_h = 0;
    int map_w = 0;
    public void InitMapConfig(int h,int w)
    {
        map_h = h;
        map_w = w;

        _dicMapConfig = new Dictionary<int, MapCellData>();
        for (int i = 0; i < map_h; i++)
        {
            for (int j = 0; j < map_w; j++) {
                MapCellData kv = new MapCellData();
                Vector3Int cube = new Vector3Int();
                // Each row is shifted by half a row. With map_w 5, row 3 column 2 gives x 1, z 3,
                // y -4 and key 17, and getPosByCube maps that cube back to 17.
                cube.x = j - i / 2;
                cube.z = i;
                cube.y = 0 - cube.x - cube.z;
                kv.cube = cube;
                _dicMapConfig.Add(i * map_w+j, kv);
            }
        }
    }

    public int getPosByCube(Vector3Int cube) {
        int i = cube.z;
        int j = cube.x + i / 2;
        return i * map_w + j;
    }

    public int getSteps(int pos1, int pos2)
    {
        if( !_dicMapConfig.ContainsKey(pos1) || !_dicMapConfig.ContainsKey(pos2) ){
            return 999;
        }

        Vector3Int cube1 = _dicMapConfig[pos1].cube;
        Vector3Int cube2 = _dicMapConfig[pos2].cube;

        return getSteps(cube1, cube2);
    }

    /// <summary>
    /// Cube distance is half the summed axis differences, so (0,0,0) to (1,-1,0) is one step.
    /// </summary>
    public int getSteps(Vector3Int cube1, Vector3Int cube2){
        return (Math.Abs(cube1.x - cube2.x) + Math.Abs(cube1.y - cube2.y) + Math.Abs(cube1.z - cube2.z)) / 2;
    }

    public Vector3Int getCube(int pos){
        if (_dicMapConfig.ContainsKey(pos)) {
            return _dicMapConfig[pos].cube;
        }
        // Vector3Int.zero is also the cube of key 0.
        return Vector3Int.zero;
    }

    public int getMapOwner(int pos){
        if (_dicMapConfig.ContainsKey(pos)) {
            return _dicMapConfig[pos].heroid;
        }
        return 0;
    }

    /// <summary>
    /// Only the first cell already holding heroid is cleared, so a hero keeps at most one cell; if
    /// pos is not on the map, the hero ends up on none.
    /// </summary>
    public void setCubeOwner(int pos, int heroid) {
        foreach (var kv in _dicMapConfig) {
            if (kv.Value.heroid == heroid){
                kv.Value.heroid = 0;
                break;
            }
        }

        if (_dicMapConfig.ContainsKey(pos)) {
            _dicMapConfig[pos].heroid = heroid;
        }
    }

    public bool isOutSide(Vector3Int cube) {
        if (cube.z < 0 || cube.z >= map_h) return true;
        // Row z holds x from -(z/2) to -(z/2)+map_w-1, which is the same range InitMapConfig
        // produces.
        if (cube.x < -(cube.z/2) || cube.x >= -(cube.z / 2)+map_w) return true;
        return false;
    }

    Dictionary<int, MapCellData>.Enumerator en;
    public int moveStepByAStar(int fromPos, int toPos,int camp){
        //寻找某个空位置
        Vector3Int cur = getCube(fromPos);

        Vector3Int target = getCube(toPos);
        int retPos = -1;
        int minStep = 999;
        // Takes one step rather than a full path. Among the six neighbours, the inside, unowned
        // one nearest the target wins, and ties go to the first in list order, so camp 1 and other
        // camps can break ties differently. From (0,0,0) toward (2,-2,0), neighbour (1,-1,0) is 1
        // step away and wins if free; -1 means no free neighbour.
        for (int i = 0; i < 6; i++) {
            Vector3Int check = cur;
            if (camp == 1) {
                check += checkList1[i];
            } else {
                check += checkList2[i];
            }

            int steps = getSteps(check, target);
            int checkPos = getPosByCube(check);
            if (isOutSide(check) == false && getMapOwner(checkPos) == 0) {
                if (steps < minStep) {
                    minStep = steps;
                    retPos = checkPos;
                }
            }
        }

        return retPos;
    }

}

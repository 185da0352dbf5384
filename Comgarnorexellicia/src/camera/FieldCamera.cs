/*
 * Keeps a third-person camera orbiting a character on the field: heading and pitch are the orbit
 * angles, distance plus allowance is the range, and lookAt is the aim point. Callers queue turns
 * in addHeading and addPitch. move or moveLock then folds them in through moveMerge, which also
 * steps the zoom, and calcAllowance stretches or shrinks the range with the character's travel.
 * checkCollision places the camera by walking outward over the heightmap until it meets a blocked
 * cell, and it leaves distance clipped so that later zoom steps move it back out. setBehind snaps
 * everything behind the character, and the script methods play keyframe lists instead.
 */
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.util;
using com.tordetra.ui.util3d;
using System;

namespace com.garnorex.ellicia.camera
{
    public class FieldCamera : Camera
    {
        /// <summary>
        /// Degrees by which moveLock lets heading, plus any queued turn, stray from the angle
        /// between lookAt and the character.
        /// </summary>
        public static float LOCK_MODE_DEGREE_LIMIT = 13;
        /// <summary>
        /// checkCollision resets distanceCollision to this value on entry, and it stays there
        /// unless the walk is clipped or starts on a blocked cell.
        /// </summary>
        public static float COLLISION_DISTANCE_DEFAULT_VALUE = 2870;
        /// <summary>
        /// Smooth-mode cap on lookAt travel per second; a 0.1 s frame allows at most 3 units.
        /// </summary>
        private static float LOOKAT_MOVE_SECOND = 30f;

        /// <summary>
        /// Live range: moveMerge steps it toward distanceConfig and checkCollision overwrites it
        /// with the clipped value, so it can lag behind the target.
        /// </summary>
        public float distance;
        /// <summary>
        /// Target range; setBehind clamps it so that it stays within the near and far limits even
        /// with allowanceMax added or removed.
        /// </summary>
        public float distanceConfig;
        public float distanceCollision;
        public float allowanceMax;
        /// <summary>
        /// Extra range in [-allowanceMax, allowanceMax] that is added to distance wherever a
        /// position is computed; calcAllowance zeroes both when smooth camera is off.
        /// </summary>
        public float allowance;

        /// <summary>
        /// Queued pitch in addPitch reaches pitch only through moveMerge, which then clamps it.
        /// </summary>
        public float pitch;
        public float addPitch;

        /// <summary>
        /// Kept in [-180, 180) degrees after each update; turns queued in addHeading reach it only
        /// through moveMerge.
        /// </summary>
        public float heading;
        public float addHeading;

        /// <summary>
        /// Level point 4 units out along heading from the character, set by checkCollision and read
        /// by move and moveLock to re-aim heading.
        /// </summary>
        private Vector3D followPos;
        /// <summary>
        /// Scratch vector for candidate positions, overwritten by each method that uses it.
        /// </summary>
        private Vector3D calcVec;

        /// <summary>
        /// Keyframe lists read by setLookAtScript and movePositionScript; it must be set before
        /// either of them runs.
        /// </summary>
        public CameraScript script;

        public FieldCamera()
            : base()
        {
            distance = distanceConfig = CameraConfig.DEFAULT_DISTANCE;
            distanceCollision = COLLISION_DISTANCE_DEFAULT_VALUE;
            allowanceMax = 0;
            allowance = 0;

            pitch = FieldConfig.CAMERA_DEFAULT_PICH;
            addPitch = 0;

            heading = 0;
            addHeading = 0;

            followPos = new Vector3D(0, 0, 0);
            calcVec = new Vector3D(0, 0, 0);
            script = null;
        }
        /// <summary>
        /// Moves lookAt toward (x, y, z). With smooth camera on, the step is capped at
        /// LOOKAT_MOVE_SECOND times the frame time: with a 3-unit cap, a target 10 units away gains
        /// 3 units and a target 2 units away is reached at once. With smooth camera off, lookAt
        /// jumps straight to the target.
        /// </summary>
        public void setLookAt(float x, float y, float z)
        {
            if (Configuration.ON == Configuration.getValue(Configuration.ID_CAMERA_SMOOTH))
            {
                calcVec.set(x, y, z);
                calcVec.add(-lookAt.getX(), -lookAt.getY(), -lookAt.getZ());
                float addlookAt = LOOKAT_MOVE_SECOND * Ellicia.gameThread.elapseTimeBySec;

                // Normalising only when the gap exceeds a non-negative cap avoids overshoot and
                // avoids normalising a zero vector; a negative cap lets the whole gap through.
                if (addlookAt < VectorUtil.get3DLength(calcVec) && addlookAt >= 0)
                {
                    calcVec.normalize();
                    calcVec.set(calcVec.getX() * addlookAt, calcVec.getY() * addlookAt, calcVec.getZ() * addlookAt);
                }
                lookAt.add(calcVec);
                // Any axis left as NaN is replaced by the target coordinate.
                if (Single.IsNaN(lookAt.getX()))
                {
                    lookAt.setX(x);
                }
                if (Single.IsNaN(lookAt.getY()))
                {
                    lookAt.setY(y);
                }
                if (Single.IsNaN(lookAt.getZ()))
                {
                    lookAt.setZ(z);
                }

            }
            else
            {
                lookAt.set(x, y, z);
            }

        }
        /// <summary>
        /// Snaps the camera behind the character with nothing queued, then places it with
        /// checkCollision from the character's position; distance is set outright instead of being
        /// zoomed.
        /// </summary>
        public void setBehind(Heightmap hmap, MainPlayerCharacter pc)
        {
            lookAt.set(pc.position.getX(), pc.position.getY() + CameraConfig.getAdjustedLookAt(), pc.position.getZ());

            // For example, a near limit of 100 with allowanceMax 20 raises any smaller target to
            // 120, so distance plus the lowest allowance is still 100.
            if (FieldConfig.CAMERA_NEAR_LIMIT + allowanceMax > distanceConfig)
            {
                distanceConfig = FieldConfig.CAMERA_NEAR_LIMIT + allowanceMax;
            }
            else if (FieldConfig.CAMERA_FAR_LIMIT - allowanceMax < distanceConfig)
            {
                distanceConfig = FieldConfig.CAMERA_FAR_LIMIT - allowanceMax;
            }

            distance = distanceConfig;
            distanceCollision = COLLISION_DISTANCE_DEFAULT_VALUE;

            if (pitch > FieldConfig.CAMERA_ROTATE_LIMIT_UP)
            {
                pitch = FieldConfig.CAMERA_ROTATE_LIMIT_UP;
            }
            else if (pitch < FieldConfig.CAMERA_ROTATE_LIMIT_DOWN)
            {
                pitch = FieldConfig.CAMERA_ROTATE_LIMIT_DOWN;
            }
            addPitch = 0;

            // Behind the character means degree − 180, wrapped once: degree 30 gives −150, and
            // degree 370 gives 190, which wraps to −170.
            heading = pc.degree - 180;
            if (180 <= heading)
            {
                heading -= 360;
            }
            else if (-180 > heading)
            {
                heading += 360;
            }
            addHeading = 0;

            allowance = 0;

            checkCollision(hmap, pc.position);
        }
        /// <summary>
        /// Undoes the −180 offset from setBehind, so heading −150 returns 30; the sum is not
        /// wrapped.
        /// </summary>
        public float GetDegrre()
        {
            float ret = this.heading;
            ret += 180;    // カメラ側で180度にしている事が有るのかこのままだとインしてしまうので
            return ret;
        }
        /// <summary>
        /// Queues a turn for moveMerge. The queued total wraps into [-180, 180), so 170 plus 20
        /// becomes −170, the same direction reached the other way round.
        /// </summary>
        public void AddHeading(float _addHeading)
        {
            addHeading += _addHeading;
            if (180 <= addHeading)
            {
                addHeading -= 360;
            }
            else if (-180 > addHeading)
            {
                addHeading += 360;
            }
        }
        /// <summary>
        /// Folds one call's share of queued zoom, pitch and heading into the live values. In smooth
        /// mode large queues are spread out: addPitch 25 applies as 10, 10 and 5; addHeading 100 as
        /// 45, 45 and 10; and −100 as −40, −40 and −20. With smooth camera off, each queue is
        /// applied whole.
        /// </summary>
        private void moveMerge(bool isCameraLock)
        {
            // ズーム（変更時のみ）
            if (distance < distanceConfig)
            {
                distance += CameraConfig.ZOOM_SPEED_MAX;
                if (distance > distanceConfig)
                {
                    distance = distanceConfig;
                }
            }
            else if (distance > distanceConfig)
            {
                distance -= CameraConfig.ZOOM_SPEED_MAX;
                if (distance < distanceConfig)
                {
                    distance = distanceConfig;
                }
            }

            // Ｙ軸更新
            if (Configuration.ON == Configuration.getValue(Configuration.ID_CAMERA_SMOOTH))
            {
                if (0 < addPitch)
                {
                    if (10 < addPitch)
                    {
                        pitch += 10;
                        addPitch -= 10;
                    }
                    else
                    {
                        pitch += addPitch;
                        addPitch = 0;
                    }
                }
                if (0 > addPitch)
                {
                    if (-10 > addPitch)
                    {
                        pitch -= 10;
                        addPitch += 10;
                    }
                    else
                    {
                        pitch += addPitch;
                        addPitch = 0;
                    }
                }
            }
            else
            {
                pitch += addPitch;
                addPitch = 0;
            }
            // Locked mode raises the lower pitch bound to the midpoint of the two limits; for
            // example, limits of 60 and −20 would allow 20 to 60.
            if (isCameraLock)
            {
                if (pitch > FieldConfig.CAMERA_ROTATE_LIMIT_UP)
                {
                    pitch = FieldConfig.CAMERA_ROTATE_LIMIT_UP;
                }
                else if (pitch < ((FieldConfig.CAMERA_ROTATE_LIMIT_UP +
                                  FieldConfig.CAMERA_ROTATE_LIMIT_DOWN) / 2))
                {
                    pitch = (FieldConfig.CAMERA_ROTATE_LIMIT_UP +
                             FieldConfig.CAMERA_ROTATE_LIMIT_DOWN) / 2;
                }

            }
            else
            {
                // 上限、下限
                if (pitch > FieldConfig.CAMERA_ROTATE_LIMIT_UP)
                {
                    pitch = FieldConfig.CAMERA_ROTATE_LIMIT_UP;
                }
                else if (pitch < FieldConfig.CAMERA_ROTATE_LIMIT_DOWN)
                {
                    pitch = FieldConfig.CAMERA_ROTATE_LIMIT_DOWN;
                }
            }

            // Ｘ軸更新
            if (Configuration.ON == Configuration.getValue(Configuration.ID_CAMERA_SMOOTH))
            {
                if (0 < addHeading)
                {
                    if (45 < addHeading)
                    {
                        heading += 45;
                        addHeading -= 45;
                    }
                    else
                    {
                        heading += addHeading;
                        addHeading = 0;
                    }
                }
                if (0 > addHeading)
                {
                    if (-40 > addHeading)
                    {
                        heading -= 40;
                        addHeading += 40;
                    }
                    else
                    {
                        heading += addHeading;
                        addHeading = 0;
                    }
                }
            }
            else
            {
                heading += addHeading;
                addHeading = 0;
            }
            if (180 <= heading)
            {
                heading -= 360;
            }
            else if (-180 > heading)
            {
                heading += 360;
            }
        }
        /// <summary>
        /// Per-frame update for the free camera. In follow mode, a moving character re-aims heading
        /// by the angle between it and followPos; queued changes and allowance are then applied.
        /// </summary>
        public void move(CharacterBase ch)
        {
            if (ch.isMove && Configuration.CAMERA_MODE_FOLLOW == Configuration.getValue(Configuration.ID_CAMERA_MODE))
            {
                heading = VectorUtil.get2DDegree(ch.position, followPos);
                if (180 < heading)
                {
                    heading -= 360;
                }
            }

            moveMerge(false);
            calcAllowance(ch);
        }
        /// <summary>
        /// Per-frame update for the locked camera. Heading re-aims as in follow mode whatever the
        /// mode setting, the queued turn is trimmed to LOCK_MODE_DEGREE_LIMIT, and moveMerge uses
        /// the locked pitch range.
        /// </summary>
        public void moveLock(CharacterBase ch)
        {
            if (ch.isMove)
            {
                heading = VectorUtil.get2DDegree(ch.position, followPos);

                if (180 < heading)
                {
                    heading -= 360;
                }
            }

            //横方向　CGとキャラが大きくずれないように
            float checkAngle = heading - VectorUtil.get2DDegree(lookAt, ch.position);
            if (checkAngle < -180)
            {
                checkAngle += 360;
            }
            // Trimming lands exactly on the limit: checkAngle 10 with addHeading 8 sums to 18, so
            // AddHeading(−5) leaves the sum at 13.
            if (checkAngle + addHeading > LOCK_MODE_DEGREE_LIMIT)
            {
                AddHeading(-(checkAngle + addHeading - LOCK_MODE_DEGREE_LIMIT));
            }
            else if (checkAngle + addHeading < -LOCK_MODE_DEGREE_LIMIT)
            {
                AddHeading(-(checkAngle + addHeading + LOCK_MODE_DEGREE_LIMIT));
            }

            moveMerge(true);
            calcAllowance(ch);
        }
        /// <summary>
        /// Moves allowance at ALLOWANCE_SPEED per second. For a moving character, the gap between
        /// heading and its facing decides: within ±30 allowance heads to −allowanceMax, at ±150 or
        /// beyond it heads to +allowanceMax, and in between it holds. Since setBehind uses degree −
        /// 180, moving straight away from the camera gives ±180 and lengthens the range. For a
        /// still character, allowance drifts back to 0.
        /// </summary>
        private void calcAllowance(CharacterBase ch)
        {
            if (Configuration.ON == Configuration.getValue(Configuration.ID_CAMERA_SMOOTH))
            {
                allowanceMax = CameraConfig.ALLOWANCE;
                if (ch.isMove)
                {
                    // Frames over 0.2 s skip the update, so one long frame cannot make allowance
                    // jump.
                    if (0.2f < Ellicia.gameThread.elapseTimeBySec)
                    {
                        return;
                    }

                    float checkAngle = heading - ch.degree;
                    if (checkAngle > 180)
                    {
                        checkAngle -= 360;
                    }
                    else if (checkAngle < -180)
                    {
                        checkAngle += 360;
                    }

                    if (-30 <= checkAngle && checkAngle <= 30)
                    {
                        if (allowance > -allowanceMax)
                        {
                            allowance -= Ellicia.gameThread.elapseTimeBySec * CameraConfig.ALLOWANCE_SPEED;
                            if (allowance < -allowanceMax)
                            {
                                allowance = -allowanceMax;
                            }
                        }
                    }
                    else if (-150 >= checkAngle || 150 <= checkAngle)
                    {
                        if (allowance < allowanceMax)
                        {
                            allowance += Ellicia.gameThread.elapseTimeBySec * CameraConfig.ALLOWANCE_SPEED;
                            if (allowance > allowanceMax)
                            {
                                allowance = allowanceMax;
                            }
                        }
                    }
                }
                else
                {
                    if (0 < allowance)
                    {
                        allowance -= Ellicia.gameThread.elapseTimeBySec * CameraConfig.ALLOWANCE_SPEED;
                        if (0 > allowance)
                        {
                            allowance = 0;
                        }
                    }
                    else if (0 > allowance)
                    {
                        allowance += Ellicia.gameThread.elapseTimeBySec * CameraConfig.ALLOWANCE_SPEED;
                        if (0 < allowance)
                        {
                            allowance = 0;
                        }
                    }
                }
            }
            else
            {
                allowanceMax = 0;
                allowance = 0;
            }
        }
        /// <summary>
        /// A sample equal to the top value, 255 × HEIGHTMAP_ACCURACY within 0.1, marks the cell as
        /// blocked.
        /// </summary>
        private bool checkHeight(Heightmap hmap, int x, int z)
        {
            float mHeight = hmap.getHeight(x, z);
            if (Tools.FloatEquals(255 * FieldConfig.HEIGHTMAP_ACCURACY, mHeight, 0.1f))
            {
                // 0, 0が取れない事があるので
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same test at the truncated cell of pos; when the cell is usable, it also lifts pos in
        /// place to at least the ground plus HEIGHTMAP_DISTANCE.
        /// </summary>
        private bool checkHeight(Heightmap hmap, Vector3D pos)
        {
            float mHeight = hmap.getHeight((int)pos.getX(), (int)pos.getZ());
            float HeightMax = 255 * FieldConfig.HEIGHTMAP_ACCURACY;
            if (Tools.FloatEquals(HeightMax, mHeight, 0.1f))
            {
                // 0, 0が取れない事があるので
                return false;
            }
            if (pos.getY() < mHeight + CameraConfig.HEIGHTMAP_DISTANCE)
            {
                pos.setY(mHeight + CameraConfig.HEIGHTMAP_DISTANCE);
            }
            return true;
        }
        /// <summary>
        /// Here position is the character's point and this.position is the camera. The camera
        /// starts 1 unit out and walks toward distance + allowance in steps of up to 1 unit, for at
        /// most 50 steps. Entering a blocked cell pulls it back to the crossed cell edge, records
        /// distanceCollision and stops the walk. A walk without a hit restores distance, or leaves
        /// it at the last step, no more than 51 units out.
        /// </summary>
        public void checkCollision(Heightmap hmap, Vector3D position)
        {
            distanceCollision = COLLISION_DISTANCE_DEFAULT_VALUE;
            float distanceLimit = distance + allowance;
            // Makes distance + allowance equal 1, the walk's starting range.
            distance = 1 - allowance;
            calcPosition(position, 4.0f, 0, heading, followPos);
            calcPosition(position, distance + allowance, pitch, heading, calcVec);
            calcVec.setY(calcVec.getY() + CameraConfig.getAdjustedLookAt());

            this.position.set(calcVec);

            // カメラが入らない
            if (checkHeight(hmap, calcVec))
            {
                float stride = 1.0f;
                for (int loop = 0; loop < 50; loop++)
                {
                    if (!(distance + allowance < distanceLimit))
                    {
                        break;
                    }

                    distance += stride;

                    // The last step is clamped and stride shrinks to the step actually taken: a
                    // limit of 10.5 turns the step from 10 to 11 into a step of 0.5, and stride
                    // then scales the offsets below.
                    if (distance + allowance >= distanceLimit)
                    {
                        stride -= ((distance + allowance) - distanceLimit);
                        distance = distanceLimit - allowance;
                    }
                    calcPosition(position, distance + allowance, pitch, heading, calcVec);
                    calcVec.setY(calcVec.getY() + CameraConfig.getAdjustedLookAt());
                    bool crCur = checkHeight(hmap, calcVec);
                    float offset = 0;
                    // this.position still holds the last accepted point. If the step stays in the
                    // same Z row and enters a blocked cell, offset is the share of stride past the
                    // X edge: from x 5.4 to 4.6 it is 1 × (5 − 4.6) / 0.8 = 0.5, which pulls the
                    // camera back to x 5.
                    if ((int)this.position.getZ() == (int)calcVec.getZ())
                    {
                        if (!crCur)
                        {
                            if (this.position.getX() > calcVec.getX())
                            {
                                offset = stride * ((int)this.position.getX() - calcVec.getX()) / (this.position.getX() - calcVec.getX());
                            }
                            else
                            {
                                offset = stride * (calcVec.getX() - (int)calcVec.getX()) / (calcVec.getX() - this.position.getX());
                            }
                        }
                    }
                    else if ((int)this.position.getX() == (int)calcVec.getX())
                    {
                        if (!crCur)
                        {
                            if (this.position.getZ() > calcVec.getZ())
                            {
                                offset = stride * ((int)this.position.getZ() - calcVec.getZ()) / (this.position.getZ() - calcVec.getZ());
                            }
                            else
                            {
                                offset = stride * (calcVec.getZ() - (int)calcVec.getZ()) / (calcVec.getZ() - this.position.getZ());
                            }
                        }
                    }
                    else
                    {
                        // 入った場所
                        float ifxz = 0;
                        float ifzx = 0;
                        // A diagonal step crosses both edges: ifxz and ifzx are the shares of
                        // stride past the X edge and the Z edge, and the larger one marks the edge
                        // crossed first.
                        if (this.position.getX() > calcVec.getX())
                        {
                            ifxz = stride * ((int)this.position.getX() - calcVec.getX()) / (this.position.getX() - calcVec.getX());
                        }
                        else
                        {
                            ifxz = stride * (calcVec.getX() - (int)calcVec.getX()) / (calcVec.getX() - this.position.getX());
                        }
                        if (this.position.getZ() > calcVec.getZ())
                        {
                            ifzx = stride * ((int)this.position.getZ() - calcVec.getZ()) / (this.position.getZ() - calcVec.getZ());
                        }
                        else
                        {
                            ifzx = stride * (calcVec.getZ() - (int)calcVec.getZ()) / (calcVec.getZ() - this.position.getZ());
                        }
                        // 入った場所での補間
                        if (ifxz > ifzx)
                        {
                            // Pull back to the first edge if the neighbour across it is blocked;
                            // otherwise, if the final cell is blocked, pull back to the other
                            // edge. If neither is blocked, offset stays 0 and the step is
                            // accepted.
                            if ((this.position.getX() > calcVec.getX()) &&
                               !checkHeight(hmap, (int)this.position.getX() - 1, (int)this.position.getZ()))
                            {
                                offset = ifxz;
                            }
                            else if ((this.position.getX() < calcVec.getX()) &&
                               !checkHeight(hmap, (int)this.position.getX() + 1, (int)this.position.getZ()))
                            {
                                offset = ifxz;
                            }
                            else if (!crCur)
                            {
                                offset = ifzx;
                            }
                        }
                        else
                        {
                            if ((this.position.getZ() > calcVec.getZ()) &&
                               !checkHeight(hmap, (int)this.position.getX(), (int)this.position.getZ() - 1))
                            {
                                offset = ifzx;
                            }
                            else if ((this.position.getZ() < calcVec.getZ()) &&
                               !checkHeight(hmap, (int)this.position.getX(), (int)this.position.getZ() + 1))
                            {
                                offset = ifzx;
                            }
                            else if (!crCur)
                            {
                                offset = ifxz;
                            }
                        }
                    }
                    if (0 == offset)
                    {
                        this.position.set(calcVec);
                    }
                    else
                    {
                        // distance keeps this clipped value, so the next moveMerge moves it toward
                        // distanceConfig one ZOOM_SPEED_MAX step at a time.
                        distance -= offset;
                        calcPosition(position, distance + allowance, pitch, heading, calcVec);
                        calcVec.setY(calcVec.getY() + CameraConfig.getAdjustedLookAt());
                        // The pulled-back point never sits lower than the last accepted one.
                        if (calcVec.getY() < this.position.getY())
                        {
                            calcVec.setY(this.position.getY());
                        }
                        this.position.set(calcVec);
                        this.distanceCollision = this.distance + this.allowance;
                        break;
                    }
                }
            }
            else
            {
                // The 1-unit start point is itself blocked, so the camera stays there and
                // distanceCollision is 1.
                this.distanceCollision = this.distance + this.allowance;
            }
        }

        /// <summary>
        /// Plays the lookAt keyframe list, one node per call. A warp node applies at once.
        /// Otherwise lookAt covers elapsed/time of the remaining gap and the node's time shrinks,
        /// so travel is linear: 10 units over 2 s with a 0.5 s frame moves 2.5, leaving 7.5 for 1.5
        /// s. The frame that reaches the remaining time snaps to the target and advances, and
        /// played nodes are left altered.
        /// </summary>
        public void setLookAtScript()
        {
            if (script.lookAt == null)
            {
                return;
            }
            if (script.lookAt.isWarp)
            {
                lookAt.set(script.lookAt.x, script.lookAt.y, script.lookAt.z);
                script.lookAt = script.lookAt.next;
            }
            else
            {
                if (Ellicia.gameThread.elapseTimeBySec < script.lookAt.time)
                {
                    Vector3D vec = VectorUtil.vector3D;
                    VectorUtil.sub(vec, script.lookAt.x, script.lookAt.y, script.lookAt.z, lookAt);
                    vec.setX(vec.getX() * Ellicia.gameThread.elapseTimeBySec / script.lookAt.time);
                    vec.setY(vec.getY() * Ellicia.gameThread.elapseTimeBySec / script.lookAt.time);
                    vec.setZ(vec.getZ() * Ellicia.gameThread.elapseTimeBySec / script.lookAt.time);
                    lookAt.add(vec.getX(), vec.getY(), vec.getZ());
                    script.lookAt.time -= Ellicia.gameThread.elapseTimeBySec;
                }
                else
                {
                    lookAt.set(script.lookAt.x, script.lookAt.y, script.lookAt.z);
                    script.lookAt = script.lookAt.next;
                }
            }
        }
        /// <summary>
        /// Same playback for the camera position list.
        /// </summary>
        public void movePositionScript()
        {
            if (script.position == null)
            {
                return;
            }
            if (script.position.isWarp)
            {
                position.set(script.position.x, script.position.y, script.position.z);
                script.position = script.position.next;
            }
            else
            {
                if (Ellicia.gameThread.elapseTimeBySec < script.position.time)
                {
                    Vector3D vec = VectorUtil.vector3D;
                    VectorUtil.sub(vec, script.position.x, script.position.y, script.position.z, position);
                    vec.setX(vec.getX() * Ellicia.gameThread.elapseTimeBySec / script.position.time);
                    vec.setY(vec.getY() * Ellicia.gameThread.elapseTimeBySec / script.position.time);
                    vec.setZ(vec.getZ() * Ellicia.gameThread.elapseTimeBySec / script.position.time);
                    position.add(vec.getX(), vec.getY(), vec.getZ());
                    script.position.time -= Ellicia.gameThread.elapseTimeBySec;
                }
                else
                {
                    position.set(script.position.x, script.position.y, script.position.z);
                    script.position = script.position.next;
                }
            }
        }
    }
}

/*
 * Casts a ray along this object's forward axis in each LateUpdate. The hit places a block cursor,
 * or notifies an enemy when the block cursor flag is off. The cursor cube is snapped to the block
 * grid and turned to the rotation reported by flexi_mine_controller. In area edit mode a second
 * object is stretched between the stored start block and the cursor. Visibility rests on static
 * flags in FmStatSharp, which show_block_cursor and hide_block_cursor set.
 */
using UnityEngine;
[System.Serializable]
public class flexi_camera_ray : MonoBehaviour
{
    public GameObject cursor_cube_obj;
    public GameObject cursor_area_obj;
    private Transform cube_transform;
    public TargetMessage EnterMessage;
    public float ray_length;

    public flexi_camera_ray()
    {
        this.ray_length = 15f;
    }

    public virtual void Start()
    {
        this.cube_transform = this.cursor_cube_obj.transform;
        // Overrides the 15 set in the constructor, so the ray always reaches 100 units.
        this.ray_length = 100f;
        if (!FmStatSharp.is_edit_mode)
            return;
        this.show_block_cursor();
    }

    public virtual void OnEnable()
    {
    }

    public virtual void LateUpdate()
    {
        Ray ray = new Ray(this.transform.position, this.transform.forward);
        RaycastHit raycastHit = new RaycastHit();
        if (Physics.Raycast(ray, out raycastHit, this.ray_length, -536870913))
        {
            if (FmStatSharp.is_disp_block_cursor)
            {
                // A hit on anything other than a Box leaves the cursor as it was in the previous
                // frame.
                if (raycastHit.transform.tag == "Box")
                {
                    // Outside edit mode the cursor appears only within 6 units.
                    if (!FmStatSharp.is_edit_mode && raycastHit.distance > 6f)
                    {
                        this.cursor_cube_obj.SetActive(false);
                    }
                    else
                    {
                        this.cursor_cube_obj.SetActive(true);
                        this.update_cursor_rotation();
                        // Mode 1 pushes the point 0.01 into the hit surface to pick the block that
                        // was hit. Other modes pull it back out to pick the empty cell in front of
                        // that surface.
                        if (FmStatSharp.block_mode == 1)
                            this.cursor_cube_obj.transform.position = MyField.getCurrentBlockPos(raycastHit.point + this.transform.forward * 0.01f) - new Vector3(0.5f, 0.5f, 0.5f);
                        else
                        {
                            this.cursor_cube_obj.transform.position = MyField.getCurrentBlockPos(raycastHit.point - this.transform.forward * 0.01f) - new Vector3(0.5f, 0.5f, 0.5f);
                            if (FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 2)
                            {
                                // Vector3.zero stands for no chosen start block, and in that case
                                // the area object is hidden.
                                if (flexi_mine_controller.SP.edit_start_block_pos != Vector3.zero)
                                {
                                    // Each axis spans the gap between the cursor cell and the
                                    // start plus 0.99. With start (1,1,1) and cursor
                                    // (3.5,0.5,0.5), the scale is (3.99,0.99,0.99) and the centre
                                    // x is (3.5+1)/2-0.25 = 2.
                                    this.cursor_area_obj.transform.localScale = new Vector3(Mathf.Abs(this.cursor_cube_obj.transform.position.x + 0.5f - flexi_mine_controller.SP.edit_start_block_pos.x) + 0.99f, Mathf.Abs(this.cursor_cube_obj.transform.position.y + 0.5f - flexi_mine_controller.SP.edit_start_block_pos.y) + 0.99f, Mathf.Abs(this.cursor_cube_obj.transform.position.z + 0.5f - flexi_mine_controller.SP.edit_start_block_pos.z) + 0.99f);
                                    this.cursor_area_obj.transform.position = new Vector3((this.cursor_cube_obj.transform.position.x + flexi_mine_controller.SP.edit_start_block_pos.x) / 2f - 0.25f, (this.cursor_cube_obj.transform.position.y + flexi_mine_controller.SP.edit_start_block_pos.y) / 2f - 0.25f, (this.cursor_cube_obj.transform.position.z + flexi_mine_controller.SP.edit_start_block_pos.z) / 2f - 0.25f);
                                    this.cursor_area_obj.SetActive(true);
                                }
                                else
                                    this.cursor_area_obj.SetActive(false);
                            }
                            else
                                this.cursor_area_obj.SetActive(false);
                        }
                    }
                }
            }
            else if (raycastHit.transform.tag == "enemy")
            {
                // Reached only when the block cursor flag is off. This SendMessage requires a
                // receiver, so Unity logs an error for an enemy lacking activate_target.
                raycastHit.transform.gameObject.SendMessage("activate_target");
                ObjectMessage<TargetMessage>.SendMessage(raycastHit.transform.gameObject, this.EnterMessage);
            }
        }
        else
            this.cursor_cube_obj.SetActive(false);
    }

    public virtual void show_block_cursor()
    {
        FmStatSharp.is_disp_block_cursor = true;
        this.cursor_cube_obj.SetActive(true);
    }

    public virtual void hide_block_cursor()
    {
        FmStatSharp.is_disp_block_cursor = false;
        this.cursor_cube_obj.SetActive(false);
    }

    public virtual void update_cursor_rotation()
    {
        int rot_num = flexi_mine_controller.get_rot_num();
        // Maps rot_num 2, 3, 0 and 1 to 0, 90, 180 and 270 degrees about Y; any other value keeps
        // the current rotation.
        if (rot_num == 2)
            this.cube_transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        else if (rot_num == 3)
            this.cube_transform.rotation = Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
        else if (rot_num == 0)
            this.cube_transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180f, 0.0f));
        else if (rot_num == 1)
            this.cube_transform.rotation = Quaternion.Euler(new Vector3(0.0f, 270f, 0.0f));
    }

    public virtual void Main()
    {
    }
}

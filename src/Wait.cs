using UnityEngine;

public static class Wait {

    /*Notes:
     * Wait.pointTwo
     * To avoid new WaitForSeconds(...
     * Use the constants below
     */
    public static WaitForSeconds pointTwo = new WaitForSeconds(0.2f);
    public static WaitForSeconds one = new WaitForSeconds(1);
}

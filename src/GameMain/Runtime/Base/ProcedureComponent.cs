/*
 * Builds procedure instances by reflection from the Inspector type names during Awake and hands
 * them to the procedure service. The entrance name must match a procedure that was created,
 * otherwise nothing is initialised. Types that cannot be found or created are logged and leave a
 * null slot in the array that is passed on.
 */
using System;
using Framework.Runtime.Procedure;
using UnityEngine;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// 流程组件。
    /// </summary>
    [DisallowMultipleComponent]
    public class ProcedureComponent : MonoBehaviour
    {
        [SerializeField] private string[] m_AvailableProcedureTypeNames;

        [SerializeField]
        private string m_EntranceProcedureTypeName;

        private ProcedureBase m_EntranceProcedure;

        /// <summary>
        /// 获取当前流程。
        /// </summary>
        public ProcedureBase CurrentProcedure
        {
            get
            {
                return GameEntry.Procedure.CurrentProcedure;
            }
        }

        private void Awake()
        {
            ProcedureBase[] procedures = new ProcedureBase[m_AvailableProcedureTypeNames.Length];
            for (int i = 0; i < m_AvailableProcedureTypeNames.Length; i++)
            {
                Type procedureType = Utility.Assembly.GetType(m_AvailableProcedureTypeNames[i]);
                if (procedureType == null)
                {
                    GameEntry.Logger.Error("Can not find procedure type '{0}'.", m_AvailableProcedureTypeNames[i]);
                    continue;
                }

                // Activator.CreateInstance needs a public parameterless constructor; a type that
                // is not a ProcedureBase throws on the cast instead of yielding null.
                procedures[i] = (ProcedureBase)Activator.CreateInstance(procedureType);
                if (procedures[i] == null)
                {
                    GameEntry.Logger.Error("Can not create procedure instance '{0}'.", m_AvailableProcedureTypeNames[i]);
                    continue;
                }

                // Matching uses exact string equality, so the entrance name must be spelled
                // exactly as it appears in the list.
                if (m_EntranceProcedureTypeName == m_AvailableProcedureTypeNames[i])
                {
                    m_EntranceProcedure = procedures[i];
                }
            }

            // Without a valid entrance, the service is never initialised.
            if (m_EntranceProcedure == null)
            {
                GameEntry.Logger.Error("Entrance procedure is invalid.");
                return;
            }

            GameEntry.Procedure.Initialize(procedures);
        }
    }
}

/*
 * Extends the FenleLin plate builder so EX plates carry extra structure: the product name in the
 * header, background, control and treatment group sets, settings leaves on each bead info, result
 * doubles on each bead set and a bead-ID leaf on each well. Each override calls the base builder
 * first and then attaches to what it returned. Build and BuildComponent route EX-range keys to EX
 * objects and leaves and pass every other key to the base, so ordinary keys build as before.
 */
using System;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXData
{
    class EXPlateBuilder:FenleLinPlateBuilder
    {
        #region Members
        #endregion

        #region Methods
        public EXPlateBuilder()
            : base()
        {
            
        }

        public override bool BuildEmptyPlate()
        {
            // The base result is returned as is, so if the base reports failure but still made a
            // root, the EX groups are added and false is returned.
            bool ret = base.BuildEmptyPlate();
            Component plate = GetRoot();
            if (plate == null) { return false; }
            
            EXFactory factory = new EXFactory();

            //--proName 
            string proName = factory.GetProName();
            // Needs the base plate to have a header holding a PRODUCT leaf; that leaf is
            // overwritten with the EX product name.
            Component attri = plate.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER);
            //--assign 
            Leaf leafPro = (Leaf)attri.GetChildByKey((int)MLxCMLBase.FenleLinKeyID.PRODUCT);
            leafPro.Value = proName;

            //for GroupType            
            {
                Component type = plate.GetChildByKey((int)MLxCMLBase.FenleLinKeyID.GROUPTYPE);
                Component valueCom;
                Component attriCom;

                // Each group set goes through this class's Build: the EX group key makes a
                // FenleLinObjectSet attached under GROUPTYPE, the base builds its attribute and
                // object children, and the object gets a well type and a short name (background 2
                // as Bkg, control 1 as Ctrl, treatment 4 as Treat).
                valueCom = this.Build((int)MLxCMLBase.FenleLinKeyID.OBJECTSET, (int)EXKeyID.EX_BKGGRP, type, null);
                this.Build((int)MLxCMLBase.FenleLinKeyID.ATTRIBUTES, (int)MLxCMLBase.FenleLinKeyID.OB_COUNTS, valueCom, null);
                attriCom = this.Build((int)MLxCMLBase.FenleLinKeyID.OBJECTS, (int)MLxCMLBase.FenleLinKeyID.OBJECT, valueCom, null);
                this.AttachComponent(attriCom, this.BuildComponent((int)MLxCMLBase.FenleLinKeyID.TYPEKEY, EXWellType.wtBackground));
                this.AttachComponent(attriCom, this.BuildComponent((int)MLxCMLBase.FenleLinKeyID.NAME, "Bkg"));

                valueCom = this.Build((int)MLxCMLBase.FenleLinKeyID.OBJECTSET, (int)EXKeyID.EX_CTLGRP, type, null);
                this.Build((int)MLxCMLBase.FenleLinKeyID.ATTRIBUTES, (int)MLxCMLBase.FenleLinKeyID.OB_COUNTS, valueCom, null);
                attriCom = this.Build((int)MLxCMLBase.FenleLinKeyID.OBJECTS, (int)MLxCMLBase.FenleLinKeyID.OBJECT, valueCom, null);
                this.AttachComponent(attriCom, this.BuildComponent((int)MLxCMLBase.FenleLinKeyID.TYPEKEY, EXWellType.wtControl));
                this.AttachComponent(attriCom, this.BuildComponent((int)MLxCMLBase.FenleLinKeyID.NAME, "Ctrl"));

                valueCom = this.Build((int)MLxCMLBase.FenleLinKeyID.OBJECTSET, (int)EXKeyID.EX_TMTGRP, type, null);
                this.Build((int)MLxCMLBase.FenleLinKeyID.ATTRIBUTES, (int)MLxCMLBase.FenleLinKeyID.OB_COUNTS, valueCom, null);
                attriCom = this.Build((int)MLxCMLBase.FenleLinKeyID.OBJECTS, (int)MLxCMLBase.FenleLinKeyID.OBJECT, valueCom, null);
                this.AttachComponent(attriCom, this.BuildComponent((int)MLxCMLBase.FenleLinKeyID.TYPEKEY, EXWellType.wtTreatment));
                this.AttachComponent(attriCom, this.BuildComponent((int)MLxCMLBase.FenleLinKeyID.NAME, "Treat"));
            }
            return ret;
        }

        public override Component BuildBeadinfo(Component parent)
        {
            // Six int settings start at 0 and the constant at 1.0; with EX_HKGENE at 0, the
            // dashboard controller treats no bead as a housekeeper until that leaf is set to 1.
            Component mlxBeadinfo = base.BuildBeadinfo(parent);
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_BEADCOLOR, 0));
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_HKGENE, 0));
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_CALCTYPE, 0));
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_NORMTYPE, 0));
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_ISNORMED, 0));
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_HKBID, 0));
            // The constant is a double, so BuildComponent creates a FenleLinDouble here rather than a
            // FenleLinInt.
            this.AttachComponent(mlxBeadinfo, this.BuildComponent((int)EXKeyID.EX_CONSTVAL,1.0));

            return mlxBeadinfo;
        }

        public override Component BuildBeadset(Component parent)
        {
            // All eight results start as 0d, so they are FenleLinDouble leaves, and readers such
            // as EXIntensityAppCom, which pick the cast from the leaf type, unbox them as double.
            Component mlxBeadSet = base.BuildBeadset(parent);
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_NORMALIZED, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_FC, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_CV, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_NORMALAVG, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_NORMALSTDDEV, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_FCAVG, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_FCSTDDEV, 0d));
            this.AttachComponent(mlxBeadSet, this.BuildComponent((int)EXKeyID.EX_CONCDIL, 0d));
            return mlxBeadSet;
        }

        public override Component BuildWell(Component parent)
        {
            Component mlxWell = base.BuildWell(parent);
            // The base well must already hold an ATTRIBUTES child; EX_SINGLEBID starts there as
            // int 0.
            Component attributes = mlxWell.GetChildByKey((int)FenleLinKeyID.ATTRIBUTES);
            this.AttachComponent(attributes, this.BuildComponent((int)EXKeyID.EX_SINGLEBID, 0));
            return mlxWell;
        }


        public override Component Build(int pkey, int skey, Component parent, object value)
        {
            Component returnValue = null;
            // Every case below is an EX-range key, so base keys fall to the default even where
            // EXKeyID gives them an alias such as EX_ATTRIBUTE_ARRAY (8).
            switch ((EXKeyID)pkey)
            {
                // Group sets are created from the primary key alone; skey is used only on the
                // default path.
                case EXKeyID.EX_CTLGRP:
                    returnValue = new FenleLinObjectSet(pkey);
                    break;
                case EXKeyID.EX_BKGGRP:
                    returnValue = new FenleLinObjectSet(pkey);
                    break;
                case EXKeyID.EX_TMTGRP:
                    returnValue = new FenleLinObjectSet(pkey);
                    break;

                case EXKeyID.EX_NORMALIZED:
                case EXKeyID.EX_FC:
                case EXKeyID.EX_CV:
                case EXKeyID.EX_NORMALAVG:
                case EXKeyID.EX_NORMALSTDDEV:
                case EXKeyID.EX_FCAVG:
                case EXKeyID.EX_FCSTDDEV:
                case EXKeyID.EX_CONCDIL:
                case EXKeyID.EX_BEADCOLOR:
                case EXKeyID.EX_HKGENE:
                case EXKeyID.EX_CALCTYPE:
                case EXKeyID.EX_NORMTYPE:
                case EXKeyID.EX_ISNORMED:
                case EXKeyID.EX_HKBID:
                case EXKeyID.EX_CONSTVAL:
                case EXKeyID.EX_SINGLEBID:
                    returnValue = this.BuildComponent (pkey, value);
                    break;

                default:
                    // Base results return straight away and skip the attach step below.
                    return base.Build(pkey, skey, parent, value);
            }


            // With a null parent the component is returned unattached.
            if (parent != null && returnValue != null)
            {
                this.AttachComponent(parent, returnValue);
            }

            return returnValue;
        }

        public override Component BuildComponent(int key, object value)
        {
            double dvalue=0;
            int ivalue=0;
            string svalue="";


            // The key must also be defined in EXKeyID; an undefined value in the EX range, such as
            // 2097153, goes to the base builder.
            if (key >= 2097152 && Enum.IsDefined(typeof(EXKeyID),key))
            {                
                if (value == null)
                {
                    // A null value is replaced by what EXKeyValueTypeDict.getKey returns for the
                    // key, and the leaf type then follows that result.
                    value = EXKeyValueTypeDict.getKey((EXKeyID)key);
                }

                // The leaf type follows the boxed value type, so passing 0 makes a FenleLinInt and 0d
                // makes a FenleLinDouble.
                if (value is Double)
                {
                    if (value == null)
                    {
                        value = dvalue;
                    }
                    return new FenleLinDouble((double)value, key);
                }
                else if (value is int)
                {
                    if (value == null)
                    {
                        value = ivalue;
                    }

                    return new FenleLinInt((int)value, key);
                }

                else if (value is string)
                {
                    if (value == null)
                    {
                        value = svalue;
                    }
                    return new FenleLinString((string)value, key);
                }
                

                else if (value ==null)
                {
                    // Reached only when the looked-up value is still null.
                    throw new Exception("null value checking is not implemented... it needs to be");
                }
                else
                {
                    // Any other boxed type throws, for example a float 1.0f or a long, since only
                    // double, int and string are matched exactly.
                    throw new Exception("did not parse leaf object properly! Unsupported value");
                }

            } 
            else
            {
                return base.BuildComponent(key, value);
            }


        }
        #endregion
    }
}
